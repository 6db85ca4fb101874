<%@ Control Language="C#" Inherits="Welririx.Billing.TaxAccount.TaxAcctDMContact" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:SubProcessBox id="spbTaxAcctDMCntc" runat="server" />
