// A stand-in of the Welririx platform: the page, applet, tab command and box that the tax account
// applet uses, on Mono's ASP.NET, holding only what the applet calls.
using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI
{
	public class VisualContext
	{
		/// <summary>
		/// The id of the applet on its page.
		/// </summary>
		public string SourceID { get; set; }
	}
}

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet that a VisualPage hosts.
	/// </summary>
	public class ContainedVisualApplet : Control
	{
		public VisualContext VContext { get; set; }

		/// <summary>
		/// The virtual folder of the applet's views.
		/// </summary>
		public string PagePath { get; set; }

		public UserInfo CurrentUser { get; set; }

		public new VisualPage Page
		{
			get { return (VisualPage)base.Page; }
		}

		/// <summary>
		/// Makes the platform component of that type name for the user.
		/// </summary>
		public object NewComponent(string typeName, UserInfo user)
		{
			return Activator.CreateInstance(typeof(ContainedVisualApplet).Assembly.GetType(typeName, true), user);
		}

		/// <summary>
		/// Finds a control inside the views loaded into the applet, each a naming container.
		/// </summary>
		public override Control FindControl(string id)
		{
			foreach (Control child in Controls)
			{
				Control found = child.FindControl(id);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}

	public class VisualPage : Page
	{
		/// <summary>
		/// Hands the command the applet whose id it names; fails when the page has none.
		/// </summary>
		public Result AddCommand(CmdFillTab cmd)
		{
			cmd.Applet = FindControl(cmd.SourceID);
			return cmd.Applet == null ? new Result("There is no applet " + cmd.SourceID + " on the page.") : Result.Success;
		}
	}

	/// <summary>
	/// Fills a tab of an applet with a view.
	/// </summary>
	public class CmdFillTab
	{
		private string tabId;
		private string controlPath;

		public CmdFillTab(string sourceId, string tabId, string controlPath)
		{
			SourceID = sourceId;
			this.tabId = tabId;
			this.controlPath = controlPath;
		}

		public string SourceID { get; private set; }

		internal Control Applet { get; set; }

		/// <summary>
		/// Loads the view into the applet under the tab's id.
		/// </summary>
		public Result PreloadChildControls()
		{
			try
			{
				Control view = Applet.Page.LoadControl(controlPath);
				view.ID = tabId;
				Applet.Controls.Add(view);
				return Result.Success;
			}
			catch (Exception e)
			{
				return new Result(e.Message);
			}
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A box of HTML, rendered as it stands.
	/// </summary>
	public class SubProcessBox : Control
	{
		public string Inner { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write(Inner);
		}
	}
}
