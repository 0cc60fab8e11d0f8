/*
 * Applies sampled animation curves at a given time to the objects of a NodeAnimationBinding.
 * Sample handles Transform local position and scale (x and y only) and z rotation directly, and
 * turns GameObject m_IsActive into SetActive. Curves for any other type go to SetProperty, which
 * writes a float into _Binding.Node through a dot-separated member path. GetPropertyReference
 * builds a chain of PropertyReference objects for that path. SetValue then writes the leaf and
 * copies each level back into its parent. The static caches for type names and AnimationProperty
 * names are shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UIAnimator;

public static class AnimatorUtillity
{
	#region Variables
	private static Dictionary<string, int> m_PropertyHashes;
	/// <summary>
	/// Cached animation property names from field attributes.
	/// </summary>
	private static Dictionary<FieldInfo, string> m_FieldAttributesCache = new Dictionary<FieldInfo, string>();
	/// <summary>
	/// Cached component types by type name.
	/// </summary>
	private static Dictionary<string, Type> m_TypeNameCache = new Dictionary<string, Type>();
	#endregion

	#region Public
	/// <summary>
	/// Sample animation clip and evaluate all properties.
	/// </summary>
	public static void Sample(NodeAnimationBinding _Binding, float _Time)
	{
		// Evaluate all curves.
		for (int i = 0; i < _Binding.Curves.Count; ++i)
		{
			AnimationCurveInfo curveInfo = _Binding.Curves[i];
			// Curve types are matched by full type name string, so only curves recorded against
			// Transform itself take this branch.
			if (curveInfo.Type == typeof(Transform).FullName)
			{
				float value = 0.0f;
				switch (curveInfo.PropertyName)
				{
				case "m_LocalPosition.x":
					value = curveInfo.Curve.Evaluate(_Time);
					_Binding.Transform.localPosition = _Binding.Transform.localPosition.SetX(value);
					break;

				case "m_LocalPosition.y":
					value = curveInfo.Curve.Evaluate(_Time);
					_Binding.Transform.localPosition = _Binding.Transform.localPosition.SetY(value);
					break;

				case "m_LocalScale.x":
					value = curveInfo.Curve.Evaluate(_Time);
					_Binding.Transform.localScale = _Binding.Transform.localScale.SetX(value);
					break;

				case "m_LocalScale.y":
					value = curveInfo.Curve.Evaluate(_Time);
					_Binding.Transform.localScale = _Binding.Transform.localScale.SetY(value);
					break;

				// The rotation is rebuilt from the z angle alone, so any existing x or y rotation
				// is replaced on each sample.
				case "localEulerAnglesRaw.z":
					value = curveInfo.Curve.Evaluate(_Time);
					_Binding.Transform.localRotation = Quaternion.AngleAxis(value, Vector3.forward);
					break;
				}
			}
			else if (curveInfo.Type == typeof(GameObject).FullName)
			{
				if (curveInfo.PropertyName == "m_IsActive")
				{
					// Any value not approximately zero counts as active; SetActive is called only
					// when the state actually changes.
					bool active = !Mathf.Approximately(curveInfo.Curve.Evaluate(_Time), 0.0f);
					if (_Binding.Transform.gameObject.activeSelf != active)
					{
						_Binding.Transform.gameObject.SetActive(active);
					}
				}
			}
			else
			{
				// Curves for other types need a node to write into; without one the curve is
				// skipped quietly.
				if (_Binding.Node.IsNULL())
				{
					continue;
				}
				// The resolved type only decides whether the curve is applied; the value is always
				// written by path starting at _Binding.Node, not at an instance of that type.
				Type type = null;
				// Find and cache component type.
				if (!m_TypeNameCache.TryGetValue(curveInfo.Type, out type))
				{
					// Type.GetType with a name that is not assembly-qualified searches only the
					// calling assembly and mscorlib, so types elsewhere resolve to null here.
					type = Type.GetType(curveInfo.Type);
					m_TypeNameCache.Add(curveInfo.Type, type);
				}
				// Component type can not be found.
				if (type == null)
				{
					Print.LogWarning(string.Format("Type {0} can not be found for animation clip.", curveInfo.Type));
					continue;
				}
				//Set.
				SetProperty(_Binding.Node, curveInfo.PropertyName, curveInfo.Curve.Evaluate(_Time));
			}
		}
	}

	/// <summary>
	/// Sets object property.
	/// </summary>
	/// <param name="_Object">Object.</param>
	/// <param name="_PropertyPath">Property path.</param>
	/// <param name="_Value">New value.</param>
	public static bool SetProperty(object _Object, string _PropertyPath, object _Value)
	{
		// The root reference has no parent, which is what ends the write-back chain in
		// PropertyReference.SetValue.
		PropertyReference reference = GetPropertyReference(new PropertyReference { Reference = _Object }, _PropertyPath.Split('.'));
		// Reference not found.
		if (reference == null)
		{
			Print.LogWarning(string.Format("Field or property {0} was not found in class {1}.", _PropertyPath, _Object.GetType()));
			return false;
		}
		// False here means a reflection write threw partway up the chain.
		return reference.SetValue(_Value);
	}
	#endregion

	#region Private
	/// <summary>
	/// Gets the first element reference in chain.
	/// </summary>
	private static PropertyReference GetPropertyReference(PropertyReference _Reference, string[] _Path)
	{
		// Resolves the first path segment on the current object, then recurses on the remaining
		// segments with the new reference as parent. For "a.b" it returns the reference for b,
		// whose parent is a, whose parent is the root.
		PropertyReference reference = null;
		// Read name.
		string name = _Path[0];
		// Find field.
		FieldInfo field = GetField(name, _Reference.Reference.GetType());
		if (field != null)
		{
			string propertyName = string.Empty;
			// If propertyName apsent in cache - find new name.
			if (!m_FieldAttributesCache.TryGetValue(field, out propertyName))
			{
				propertyName = string.Empty;
				// An AnimationProperty attribute on the field redirects the lookup to a property
				// with the attribute's name instead of the field.
				object[] attributes = field.GetCustomAttributes(typeof(AnimationProperty), false);
				// Fille attribute exists.
				if (attributes != null && attributes.Length > 0)
				{
					propertyName = (attributes[0] as AnimationProperty).PropertyName;
				}
				// Cache attribute.
				m_FieldAttributesCache.Add(field, propertyName);
			}
			// No name from attribute.
			if (string.IsNullOrEmpty(propertyName))
			{
				// GetValue on a struct field returns a boxed copy; the chain keeps that box so
				// changes to it can be written back into the parent later.
				reference = new PropertyReference { Reference = field.GetValue(_Reference.Reference), ParentReference = _Reference, MemberInfo = field };
			}
			// Name from attribute is applied - find property by new name.
			else
			{
				// The field itself is not used; the property lookup below runs with the name from
				// the attribute.
				name = propertyName;
			}
		}
		// Reference not found.
		if (reference == null)
		{
			// Find property.
			PropertyInfo property = GetProperty(name, _Reference.Reference.GetType());
			// Both accessors are needed because the property's current value is read now and
			// written back during SetValue.
			if (property != null && property.CanWrite && property.CanRead)
			{
				reference = new PropertyReference { Reference = property.GetValue(_Reference.Reference, null), ParentReference = _Reference, MemberInfo = property };
			}
		}
		// Field or property not found.
		if (reference == null)
		{
			Print.LogError(string.Format("Field or property {0} was not found in class {1}.", name, _Reference.Reference.GetType()));
			return null;
		}
		// Reference last node.
		if (_Path.Length < 2)
		{
			// Single segment left: this reference is the leaf that receives the value.
			return reference;
		}
		// Create sub-path.
		string[] path = new string[_Path.Length - 1];
		// Drops the first segment: ["m_Color","a"] becomes ["a"].
		Array.Copy(_Path, 1, path, 0, _Path.Length - 1);
		// Create next reference.
		return GetPropertyReference(reference, path);
	}

	/// <summary>
	/// Gets the field.
	/// </summary>
	private static FieldInfo GetField(string _Name, Type _Type)
	{
		if (_Type == null)
		{
			return null;
		}
		// GetField does not return private fields declared in base classes, so the search also
		// walks BaseType until it reaches null.
		BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		FieldInfo field = _Type.GetField(_Name, bindingFlags);
		if (field != null)
		{
			return field;
		}
		// Check base type.
		return GetField(_Name, _Type.BaseType);
	}

	/// <summary>
	/// Gets the property.
	/// </summary>
	private static PropertyInfo GetProperty(string _Name, Type _Type)
	{
		if (_Type == null)
		{
			return null;
		}
		BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		PropertyInfo property = _Type.GetProperty(_Name, bindingFlags);
		if (property != null)
		{
			return property;
		}
		// Check base type.
		return GetProperty(_Name, _Type.BaseType);
	}
	#endregion

	/// <summary>
	/// Reference to field or property.
	/// </summary>
	private class PropertyReference
	{
		/// <summary>
		/// Reference holds the current value of this member; ParentReference holds the object the
		/// member lives on, or is null for the root.
		/// </summary>
		public MemberInfo MemberInfo;
		public object Reference;
		public PropertyReference ParentReference;

		/// <summary>
		/// Sets value to the field.
		/// </summary>
		public bool SetValue(object value)
		{
			// Writes value into the parent object, then asks the parent to store its own (now
			// changed) Reference into its parent. For a path like "m_Color.a", the boxed Color
			// gets the new a, and the box is then written back into the node's m_Color.
			if (ParentReference != null)
			{
				try
				{
					if (MemberInfo.MemberType == MemberTypes.Field)
					{
						FieldInfo field = (MemberInfo as FieldInfo);
						if (field.FieldType == typeof(bool))
						{
							// Bool members take a float from the curve and become true for
							// anything not approximately zero; the unboxing cast needs a boxed
							// float.
							bool boolValue = !Mathf.Approximately((float)value, 0.0f);
							field.SetValue(ParentReference.Reference, boolValue);
						}
						else
						{
							field.SetValue(ParentReference.Reference, value);
						}
					}
					else if (MemberInfo.MemberType == MemberTypes.Property)
					{
						PropertyInfo property = (MemberInfo as PropertyInfo);
						if (property.PropertyType == typeof(bool))
						{
							bool boolValue = !Mathf.Approximately((float)value, 0.0f);
							property.SetValue(ParentReference.Reference, boolValue, null);
						}
						else
						{
							property.SetValue(ParentReference.Reference, value, null);
						}
					}
				}
				catch (Exception e)
				{
					Print.LogError("Set animation property failed with error: " + e.Message);
					return false;
				}
				// Propagation stops at the root, whose SetValue returns true without writing.
				return ParentReference.SetValue(ParentReference.Reference);
			}
			return true;
		}
	}
}
