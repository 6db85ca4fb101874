/*
 * Renders a tax-account balance summary into a tab, keyed by either an address or a contact. Each
 * public handler queues a tab-fill command that loads a user control and preloads its child
 * controls. If a key above 1 was passed, it then queries ADDRBLNG for TAX rows matching that key
 * and turns the first row into an HTML table written into the control's sub-process box. The two
 * user-control classes declare the boxes the handlers look up by ID. A failed step is returned as
 * the Result, and every later step is skipped.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Property;


namespace Welririx.Billing.TaxAccount
{
	/// <summary>
	/// Tax Account
	/// </summary>
	public class TaxAcctDataMinerApplet : 
		Welririx.UI.Web.ContainedVisualApplet
	{
		public TaxAcctDataMinerApplet() {}


		/// <summary>
		/// keys[0] must be a string naming the tab for CmdFillTab. keys[1], when present, must be a
		/// boxed int holding the address key, or the cast throws. With only keys = {"tab"} the key
		/// stays 1, so the tab loads but no query runs and the box keeps its content.
		/// </summary>
		public Result DMTabTaxAccountAddr(params Object[] keys) 
		{
			CmdFillTab cmdTab = new CmdFillTab(this.VContext.SourceID, (string)keys[0],
					PagePath + "/" + "TaxAcctDMAddr.ascx");

			Result result = base.Page.AddCommand(cmdTab);

			int key = 1;
			// The Address component is created only to reach its UserInfo, which supplies the
			// default data provider for ExecSQL.
			IAddress oAddr = (IAddress)NewComponent("Welririx.Property.Address", CurrentUser);

			if (result.IsSuccess)
			{
				// Preloading runs before the FindControl lookup below, which searches for the box
				// by its ID.
				result = cmdTab.PreloadChildControls();
			}

			if (keys.Length > 1)
			{
				key = (int) keys[1];
			}


			// A key of 1 or less is treated as no selection, so no query is run.
			if (result.IsSuccess && key > 1) 
			{
				string strSQL = "SELECT CURRENTBAL,DELINQBAL,PENALTYBAL,ADJUSTBAL,OVERPAYBAL,DEPOSITBAL,ACTIVETOT,DEPPAIDBAL,INTPAIDBAL,DEPOSITTOT,"+
					"DISPUTEBAL,VARIANCEBAL,ARRANGEBAL,COLLECTBAL,LIENBAL,BANKRUPTBAL,PENDINGTOT,AGING1,AGING2,AGING3,AGING4,AGING5,AGINGTOT,ACCTBAL "+
					"FROM WELRIRIX.ADDRBLNG WHERE ACCTTYPE='TAX' AND ADDRKEY="+ key.ToString();
				SubProcessBox oSPBox = null;
				DataSet ds;

				result = DataServices.ExecSQL(oAddr.UserInfo.UsersDefaultProvider,strSQL,null,out ds);
				if (result.IsSuccess)
				{
					string strHTML = MakeHTMLReport(ds);
					// An empty string from MakeHTMLReport means no row came back, so a fixed
					// message replaces the table.
					if (strHTML.Length == 0)
					{
						strHTML = "There is no Tax Account information for this address.";
					}
					oSPBox = (SubProcessBox) FindControl("spbTaxAcctDMAddr");
					// The report is wrapped in BODY tags before being assigned to the box's Inner
					// content.
					oSPBox.Inner = "<BODY>"+strHTML+"</BODY>";	
				}		
			}
			return result;
		}
		/// <summary>
		/// Works like DMTabTaxAccountAddr, with three differences: it filters ADDRBLNG on
		/// CONTACTKEY, loads TaxAcctDMContact.ascx and fills the spbTaxAcctDMCntc box.
		/// </summary>
		public Result DMTabTaxAccountContact(params Object[] keys) 
		{
			CmdFillTab cmdTab = new CmdFillTab(this.VContext.SourceID, (string)keys[0],
				PagePath + "/" + "TaxAcctDMContact.ascx");

			Result result = base.Page.AddCommand(cmdTab);

			int key = 1;
			IAddress oAddr = (IAddress)NewComponent("Welririx.Property.Address", CurrentUser);

			if (result.IsSuccess)
			{
				result = cmdTab.PreloadChildControls();
			}

			if (keys.Length > 1)
			{
				key = (int) keys[1];
			}

			// As with the address handler, a key of 1 or less leaves the loaded tab without a
			// report.
			if (result.IsSuccess && key > 1)
			{
				string strSQL = "SELECT CURRENTBAL,DELINQBAL,PENALTYBAL,ADJUSTBAL,OVERPAYBAL,DEPOSITBAL,ACTIVETOT,DEPPAIDBAL,INTPAIDBAL,DEPOSITTOT,"+
					"DISPUTEBAL,VARIANCEBAL,ARRANGEBAL,COLLECTBAL,LIENBAL,BANKRUPTBAL,PENDINGTOT,AGING1,AGING2,AGING3,AGING4,AGING5,AGINGTOT,ACCTBAL "+
					"FROM WELRIRIX.ADDRBLNG WHERE ACCTTYPE='TAX' AND CONTACTKEY="+ key.ToString();
				SubProcessBox oSPBox = null;
				DataSet ds;

				result = DataServices.ExecSQL(oAddr.UserInfo.UsersDefaultProvider,strSQL,null,out ds);

				if (result.IsSuccess)
				{
					string strHTML = MakeHTMLReport(ds);
					if (strHTML.Length  == 0)
					{
						strHTML = "There is no Tax Account information for this contact.";
					}
					oSPBox = (SubProcessBox) FindControl("spbTaxAcctDMCntc");
					oSPBox.Inner = "<BODY>"+strHTML+"</BODY>";	
				}		
			}
			return result;
		}

		/// <summary>
		/// Returns an empty string when ds is null or its first table has no rows. Otherwise only
		/// the first row is read, and any further rows are ignored.
		/// </summary>
		private string MakeHTMLReport(DataSet ds)
		{
			DataTable table = null;
			string strHTML = "";

			if (ds != null)
			{
				table = ds.Tables[0];
				
			}


			if ((table != null) && (table.Rows.Count > 0))
			{
				// The table has three label/value column pairs. Active holds the current,
				// past-due, penalty, adjustment and overpayment balances. Pending holds the
				// dispute, arrangement, collection, lien and bankruptcy balances. Aging holds
				// AGING1 to AGING5, labelled Current to 120+. Each group ends with its own total,
				// and a spacer row precedes ACCTBAL as the overall total. Each value is found by
				// column name and formatted with {0:c}, the current culture's currency format; for
				// example, 1234.5 under en-US renders as $1,234.50.
				strHTML = @"<style>TD { font-size:8pt; } .USATitle { color:#8192b3; font-weight:bold;} .USALabel { color:#8192b3;}</style>
				<TABLE id='Table1' height='150' class='edit' style='padding-top:1px; padding-bottom:1px;' cellSpacing='0' cellPadding='0' width='600' border='0'>
					<TR>
						<TD class='USATitle'>Active</TD>
						<TD></TD>
						<TD class='USATitle'>Pending</TD>
						<TD></TD>
						<TD class='USATitle'>Aging</TD>
						<TD></TD>
					</TR>

					<TR>

						<TD class='USALabel'>Current</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("CURRENTBAL"))) + @"</TD>


						<TD class='USALabel'>Dispute</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("DISPUTEBAL"))) + @"</TD>


						<TD class='USALabel'>Current</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("AGING1"))) + @"</TD>

					</TR>

					<TR>
						<TD class='USALabel'>Past Due</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("DELINQBAL"))) + @"</TD>


						<TD class='USALabel'>Arrangement</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("ARRANGEBAL"))) + @"</TD>


						<TD class='USALabel'>30</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("AGING2"))) + @"</TD>

					</TR>

					<TR>

						<TD class='USALabel'>Penalty</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("PENALTYBAL"))) + @"</TD>


						<TD class='USALabel'>Collection</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("COLLECTBAL"))) + @"</TD>


						<TD class='USALabel'>60</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("AGING3"))) + @"</TD>

					</TR>

					<TR>
						<TD class='USALabel'>Adjustment</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("ADJUSTBAL"))) + @"</TD>


						<TD class='USALabel'>Lien</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("LIENBAL"))) + @"</TD>


						<TD class='USALabel'>90</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("AGING4"))) + @"</TD>

					</TR>

					<TR>
						<TD class='USALabel'>Overpayment</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("OVERPAYBAL"))) + @"</TD>


						<TD class='USALabel'>Bankruptcy</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("BANKRUPTBAL"))) + @"</TD>


						<TD class='USALabel'>120+</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("AGING5"))) + @"</TD>

					</TR>

					<TR>
						<TD class='USATitle'>Total</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("ACTIVETOT"))) + @"</TD>


						<TD class='USATitle'>Total</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("PENDINGTOT"))) + @"</TD>


						<TD class='USATitle'>Total</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("AGINGTOT"))) + @"</TD>

					</TR>

					<TR height='10px'>
						<TD height='10px'></TD>
					</TR>

					<TR>
						<TD class='USATitle'>Total</TD>
						<TD align='right' style='PADDING-RIGHT: 25px'>" + String.Format("{0:c}",table.Rows[0].ItemArray.GetValue(table.Columns.IndexOf("ACCTBAL"))) + @"</TD>
						<TD></TD>
						<TD></TD>
						<TD></TD>
						<TD></TD>
					</TR>
				</TABLE>";
			}
			// The caller tests for an empty result to choose its fallback message.
			return strHTML;
		}
	}	

	/// <summary>
	/// Code-behind for TaxAcctDMAddr.ascx. Its box field carries the spbTaxAcctDMAddr name that
	/// DMTabTaxAccountAddr passes to FindControl.
	/// </summary>
	public abstract class TaxAcctDMAddr : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.SubProcessBox spbTaxAcctDMAddr;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load handler is attached before the
		/// Load event can fire.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}

	/// <summary>
	/// Code-behind for TaxAcctDMContact.ascx, matching the spbTaxAcctDMCntc ID used by
	/// DMTabTaxAccountContact.
	/// </summary>
	public abstract class TaxAcctDMContact : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.SubProcessBox spbTaxAcctDMCntc;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Same ordering as TaxAcctDMAddr: the Load handler is wired before base initialization
		/// continues.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
