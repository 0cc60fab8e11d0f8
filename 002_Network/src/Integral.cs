/*
 * Keeps a sliding window of the last m_Size samples and reports their mean; for example, size 3
 * after adding 1, 2, 3, 4 holds 2, 3, 4 and averages 3.
 */
using System.Collections.Generic;

public class Integral
{
	private int m_Size;
	private Queue<float> m_Values = new Queue<float>();
	public Integral(int _Size)
	{
		m_Size = _Size;
	}
	
	public float Average
	{
		get 
		{
			if (m_Values.Count == 0)
			{
				return 0;	
			}
			float _Sum = 0;
			foreach (float _Value in m_Values)
			{
				_Sum += _Value;
			}
			return _Sum / m_Values.Count;
		}
	}
	
	public void Clear()
	{
		m_Values.Clear();
	}
	/// <summary>
	/// With a size of zero each new value is dequeued right after being added, so Average stays 0.
	/// </summary>
	public void Add(float _Value)
	{
		m_Values.Enqueue(_Value);
		if (m_Values.Count > m_Size)
		{
			m_Values.Dequeue();
		}
	}
}
