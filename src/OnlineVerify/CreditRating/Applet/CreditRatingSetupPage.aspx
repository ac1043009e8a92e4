<%@ Page Language="C#" Inherits="Welririx.Resources.CreditRatingSetupPage" Applet="Welririx.Resources.CreditRatingSetupApplet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
</head>
<body>
    <form id="form1" runat="server">
        <wx:GroupArea ID="gaCreditRatingScoreCalculation" runat="server" GroupingText="Credit Rating Score Calculation">
            <label for="ebLookBackDate">Look back date</label>
            <wx:EditBox ID="ebLookBackDate" runat="server" DataMember="CreditRatingSetup.LookBackDate" />
        </wx:GroupArea>
        <wx:GroupArea ID="gaCreditRatingPoints" runat="server" GroupingText="Credit Rating Points">
            <label for="ebLatePayments">Late payments</label>
            <wx:EditBox ID="ebLatePayments" runat="server" DataMember="CreditRatingSetup.LatePayments" />
        </wx:GroupArea>
        <wx:GroupArea ID="gaCreditLevels" runat="server" GroupingText="Credit Levels">
            <wx:UserControlContainer ID="uccCreditRatingLevel" runat="server" />
        </wx:GroupArea>
        <wx:NavigationBar ID="nbCreateCreditRatingSetup" runat="server" SaveMethod="OnSaveCreditRatingSetup" />
    </form>
</body>
</html>
