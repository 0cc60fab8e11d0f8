/// <summary>
/// Something that takes a time sample (Timer keeps the last one).
/// </summary>
public interface ISample
{
	void Sample(float _Time);
}
