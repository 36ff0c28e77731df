/// <summary>
/// A result flag that reports success unless it is constructed with false; IsFailed is the negation
/// of IsSucceeded, and error is left for the caller to fill in.
/// </summary>
public class ISN_Result
{
	public ISN_Error error;
	protected bool _IsSucceeded = true;

	public ISN_Result(bool IsResultSucceeded)
	{
		_IsSucceeded = IsResultSucceeded;
	}

	public bool IsSucceeded
	{
		get {return _IsSucceeded;}
	}

	public bool IsFailed
	{
		get {return !_IsSucceeded;}
	}
}
