/*
 * Tests whether a pick ray from the camera passes within a capsule's radius of a chip stack.
 * CameraLine builds the ray and Chips2Capsule builds the capsule. TestLineCapsuleIntersection
 * finds the closest approach between the ray and the capsule axis with TestLines. When that point
 * lies off the axis segment, it falls back to the distances from the two end points via
 * Point2LineMinDistance. Lines are treated as unbounded and parameterised by distance along a unit
 * direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IntersectionMathUtils
{
	/// <summary>
	/// T1 and T2 are distances along L1 and L2 from each V0 to the closest points, and MinDistance
	/// is the gap between those two points.
	/// </summary>
	public struct LineIntersection
	{
		public IntersectionMathUtils.Line L1;
		
		public IntersectionMathUtils.Line L2;
		
		public float T1;
		
		public float T2;

		public float MinDistance;
	}

	public struct Line
	{
		public Vector3 V0;

		public Vector3 V1;

		public Line(Vector3 _V0, Vector3 _V1)
		{
			V0 = _V0;
			V1 = _V1;
		}

		public Vector3 Point(float _T)
		{
			return V0 + Dir () * _T;
		}

		/// <summary>
		/// Returns the unsigned distance from V0, so a point behind V0 gives the same value as one
		/// equally far ahead.
		/// </summary>
		public float T(Vector3 _Point)
		{
			return (_Point - V0).magnitude;
		}
		
		public Vector3 Dir()
		{
			return (V1 - V0).normalized;
		}

		public override string ToString() 
		{
            return string.Format("a: {0}, b: {1}", V0, V1);
		}
		
		
	}

	public struct Capsule
	{
		public Vector3 P0;
		
		public Vector3 P1;
		
		public float Radius;
		
		public Capsule(Vector3 _P0, Vector3 _P1, float _Radius)
		{
			this.P0 = _P0;
			this.P1 = _P1;
			this.Radius = _Radius;
		}
		
		public IntersectionMathUtils.Line Axis 
		{
			get { return new IntersectionMathUtils.Line(this.P0, this.P1); }
		}

		public override string ToString() 
		{
            return string.Format("a: {0}, b: {1}, r: {2}", P0, P1, Radius);
		}
		
	}

	
	public static IntersectionMathUtils.Capsule Chips2Capsule(List<Chip> _Chips)
	{
		if (_Chips == null || _Chips.Count == 0)
		{
			// A null or empty list yields a default capsule with both ends at the origin and
			// radius zero.
			return new IntersectionMathUtils.Capsule();
		}
		var _P0 = _Chips[0].transform.position;
        var _P1 = _Chips[_Chips.Count-1].transform.position;
		return new IntersectionMathUtils.Capsule(_P0, _P1, 0.4f);
	}	
	public static IntersectionMathUtils.Line CameraLine(Camera _Camera, Vector3 _ScreenPoint)
	{
		// Projects the screen point to a depth of 100 world units in front of the camera, giving
		// the second point of a ray that starts at the camera position.
		Vector3 _S = _Camera.ScreenToWorldPoint(new Vector3(_ScreenPoint.x, _ScreenPoint.y, 100));
		return new IntersectionMathUtils.Line(_Camera.transform.position, _S);
	}

	public static bool TestLineCapsuleIntersection(IntersectionMathUtils.Line _Line, IntersectionMathUtils.Capsule _Capsule)
	{
        try
        {
            var _Result = TestLines(_Line, _Capsule.Axis);
            // _Bottom is always 0 and _Top is the axis length, so the check below asks whether the
            // closest point on the axis lies between P0 and P1.
            var _Bottom = _Capsule.Axis.T(_Capsule.P0);
            var _Top = _Capsule.Axis.T(_Capsule.P1);
            if (_Result.T2 >= _Bottom && _Result.T2 <=_Top)
            {
                return _Result.MinDistance <= _Capsule.Radius;
            }
            
            // When the closest point is off the segment, the two end points stand in for the
            // capsule's caps.
            var _LeftDist = Point2LineMinDistance(_Line, _Capsule.P0);
            var _RightDist = Point2LineMinDistance(_Line, _Capsule.P1);
            
            return _LeftDist <= _Capsule.Radius || _RightDist < _Capsule.Radius;
        }
        catch (Exception e)
        {
            Print.LogError("TestLineCapsuleIntersection e: " + e.Message);
        }

        return false;
	}

    private static float Dot(Vector3 _A, Vector3 _B)
	{
		return _A.x * _B.x + _A.y * _B.y + _A.z * _B.z;
	}
	
	private static Vector3 VectorProduct(Vector3 u, Vector3 v)
	{
		return new Vector3(	u.y * v.z - u.z * v.y,
							u.z * v.x - u.x * v.z,
							u.x * v.y - u.y * v.x );
	}
	
	private static float Point2LineMinDistance(IntersectionMathUtils.Line _Line, Vector3 _Point)
	{
		Vector3 _S = _Line.V0;
		// _E is one unit from _S along the line, so _SE_dist is 1 unless V0 equals V1; there
		// normalized gives zero and the method returns float.MaxValue.
		Vector3 _E = _Line.V0 + (_Line.V1 - _Line.V0).normalized;
		
		Vector3 _P = _Point;
		
		float _SE_dist = (_E-_S).magnitude;
		
		if (Mathf.Approximately(0, _SE_dist)) 
		{
			return float.MaxValue;
		}
		
		// The cross product magnitude equals distance times base length. Example: for a line from
		// the origin along z and point (3,0,5), (3,0,5)x(3,0,4) = (0,3,0), whose length 3 divided
		// by 1 gives 3.
		Vector3 _SP_x_TP = VectorProduct(_P-_S, _P-_E);
		
		return _SP_x_TP.magnitude / _SE_dist;
	}

	private static IntersectionMathUtils.LineIntersection TestLines(IntersectionMathUtils.Line _L1, IntersectionMathUtils.Line _L2)
	{
		IntersectionMathUtils.LineIntersection _IntersectionResult;
		_IntersectionResult = new IntersectionMathUtils.LineIntersection();
		_IntersectionResult.L1 = _L1;
		_IntersectionResult.L2 = _L2;
		Vector3 _L1_V0 = _L1.V0;
		Vector3 _L2_V0 = _L2.V0;
		Vector3 _V0_V0 = _L1_V0 - _L2_V0;

		Vector3 _D1 = _L1.Dir();
		Vector3 _D2 = _L2.Dir();

		// This is the closest-points-between-two-lines form. With unit directions, _DP1 and _DP3
		// are 1 and the denominator is 1 minus the squared cosine of the angle between the lines,
		// so it nears zero as they become parallel.
		float _DP1 = Dot(_D1, _D1);
		float _DP2 = Dot(_D1, _D2);
		float _DP3 = Dot(_D2, _D2);
		float _DP1_ = Dot(_D1, _V0_V0);
		float _DP2_ = Dot(_D2, _V0_V0);

		float _Denominator = _DP1 * _DP3 - _DP2 * _DP2;
		bool _Parallell = Mathf.Approximately(_Denominator, 0);
		if (_Parallell)
		{
			// Parallel lines have no unique closest pair, so T1 is pinned at L1.V0 and T2 is that
			// point projected onto L2. A zero-length L2 gives T2 = float.MaxValue.
			_IntersectionResult.T1 = 0;
			_IntersectionResult.T2 = Mathf.Approximately(0, _DP3) ? float.MaxValue : (_DP2_ / _DP3);
		}
		else
		{
			_IntersectionResult.T1 = (_DP2 * _DP2_ - _DP3 * _DP1_) / _Denominator;
			_IntersectionResult.T2 = (_DP1 * _DP2_ - _DP2 * _DP1_) / _Denominator;
		}

		// calc min distance
		_IntersectionResult.MinDistance = (_V0_V0 + _D1 * _IntersectionResult.T1 - _D2 * _IntersectionResult.T2).magnitude;
		
		return _IntersectionResult;
	}
	
	
	
}
