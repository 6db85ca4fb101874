<%@ Control Language="C#" Inherits="Welririx.Billing.TaxAccount.TaxAcctDMAddr" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<wx:SubProcessBox id="spbTaxAcctDMAddr" runat="server" />
