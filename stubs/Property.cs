// A stand-in of the Welririx platform: the address component, holding only what the tax account
// applet calls.
using Welririx.Core.Business;

namespace Welririx.Property
{
	public interface IAddress
	{
		UserInfo UserInfo { get; }
	}

	/// <summary>
	/// The address component that ContainedVisualApplet.NewComponent makes for a user.
	/// </summary>
	public class Address : IAddress
	{
		public Address(UserInfo user)
		{
			UserInfo = user;
		}

		public UserInfo UserInfo { get; private set; }
	}
}
