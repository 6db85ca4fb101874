using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Welririx.Billing.TaxAccount;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI;
using Welririx.UI.Web;

namespace Welririx.Example
{
	/// <summary>
	/// The example host: does the platform's part for one tab of the tax account applet and
	/// writes the page's HTML. Usage: Example.exe addr|contact [key]
	/// </summary>
	public class Example : MarshalByRefObject
	{
		public static void Main(string[] args)
		{
			// Example.exe lies in src/bin/, and src/ is the application's root.
			string root = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Example).Assembly.Location));
			Example host = (Example)ApplicationHost.CreateApplicationHost(typeof(Example), "/", root);
			Console.Write(host.Run(args));
		}

		/// <summary>
		/// Fills the tab on a new page, processes the page for a request and returns its HTML,
		/// with the message of a failing result.
		/// </summary>
		public string Run(string[] args)
		{
			StringWriter output = new StringWriter();
			HttpContext context = new HttpContext(new SimpleWorkerRequest("", "", output));
			HttpContext.Current = context;
			VisualPage page = new VisualPage();
			page.Culture = "en-US";
			TaxAcctDataMinerApplet applet = new TaxAcctDataMinerApplet();
			applet.ID = "TaxAcct";
			applet.VContext = new VisualContext { SourceID = applet.ID };
			applet.PagePath = "~";
			applet.CurrentUser = new UserInfo { UsersDefaultProvider = "Welririx" };
			page.Controls.Add(applet);
			object[] keys = args.Length > 1 ? new object[] { "TaxTab", int.Parse(args[1]) } : new object[] { "TaxTab" };
			Result result = args[0] == "addr" ? applet.DMTabTaxAccountAddr(keys) : applet.DMTabTaxAccountContact(keys);
			page.ProcessRequest(context);
			context.Response.Flush();
			return output + (result.IsSuccess ? "" : Environment.NewLine + result.Message + Environment.NewLine);
		}
	}
}
