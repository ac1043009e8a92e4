<%@ Control Language="C#" Inherits="Welririx.Resources.CreditRatinglevelPage" %>
<wx:Grid ID="grdCreditRating" runat="server" DataMember="CreditRatingLevelCollection"
    AddMethod="OnCreateCreditRatingLevel" UpdateMethod="OnEditCreditRating" DeleteMethod="OnDeleteCreditRating">
    <wx:GridColumn ID="gcCreditRatingLevelKey" runat="server" DataField="CreditRatingLevelKey" Visible="false" />
    <wx:GridColumn ID="gcCreditLevels" runat="server" DataField="Rating" HeaderText="Credit level" />
    <wx:GridColumn ID="gcPoints" runat="server" DataField="MinimumPoints" HeaderText="Minimum points" />
</wx:Grid>
