<%@ Page Language="C#" AutoEventWireup="true" CodeFile="CandidateIDExists.aspx.cs" Inherits="CandidateIDExists" EnableViewStateMac="false" %>
<%@ Register Src="control/Footer.ascx" TagName="Footer" TagPrefix="uc1" %>
<%@ Register Src="control/Header.ascx" TagName="Header" TagPrefix="uc2" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "https://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">

<html xmlns="http://www.w3.org/1999/xhtml" >
<head runat="server">
    <title>||---Candidate Identification---||</title>
    <link href="style/style.css" type="text/css" rel="stylesheet" />
    <link href="style/style1.css" type="text/css" rel="stylesheet" />
    <link href="style/style2.css" type="text/css" rel="stylesheet" />
    <link href="style/heading.css" type="text/css" rel="stylesheet" />
    <link rel="shortcut icon" href="image/OnlineJob.ico" />
    <script language="javascript" src="jsclass/JobUpload.js" type="text/javascript"></script>
    <script language="javascript" src="jsclass/candirej.js" type="text/javascript"></script>      
    
    
</head>
<body style="margin-top:0; margin-bottom:0;">
    <form id="form1" runat="server">
        <div>
            <table>
                <tr>
                    <td align="center">
                    <asp:Label ID="lblMsg" runat="server" Width="490px" Font-Bold="False" CssClass="red_text"></asp:Label><br />
                    <br />
                    <br />
                    <asp:Label ID="lblSaveJob" runat="server" Font-Bold="True" ForeColor="Black"></asp:Label>
                        <table>
                            <tr>
                                <td align="center" valign="middle">
                    <asp:TextBox ID="txtCandidate" runat="server" Width="157px" CssClass="dropdown"></asp:TextBox></td>
                                <td align="center" style="text-align: left;" valign="middle">
                    <asp:ImageButton ID="btnAdminLogin" runat="server" onmouseover="showhint('Click To Save This Job',this,event,'110px')" ImageUrl="~/Button/Button/Save.png" ImageAlign="AbsMiddle" OnClick="btnAdminLogin_Click" /></td>
                            </tr>
                        </table>                    
                    <br />
                    <asp:LinkButton ID="LinkButton1" runat="server" CssClass="font1" Font-Bold="False" Visible="False" Width="173px" OnClick="LinkButton1_Click">Click Here For Registration</asp:LinkButton>
                    </td>
                </tr>
            </table>
        </div>
    </form>
</body>
</html>
