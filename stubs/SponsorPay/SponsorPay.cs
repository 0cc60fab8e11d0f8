// Stand-in for the SponsorPay plug-in's response data types that the program's SponsorPay/Wrapper.cs names
// (an ad service: plain stand-in).
namespace SponsorPay
{
	/// <summary>The error of a virtual-currency request.</summary>
	public class RequestError { }

	/// <summary>The transaction of a successful virtual-currency request.</summary>
	public class SuccessfulCurrencyResponse { }
}
