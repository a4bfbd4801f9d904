/*
 * Lets a visitor save the job named by the JobID query value against a candidate ID typed into a
 * text box. On first load the page shows that JobID. The button handler first checks that the ID
 * starts with "JS" and then checks whether this job is already saved for the candidate. If it is
 * not, the handler confirms the candidate exists in JobMaster and inserts a SaveSearchedJob row
 * carrying the job description held in session. Every outcome is reported through lblMsg, and the
 * registration link appears when the candidate is unknown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class CandidateIDExists : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Filled only on first load, so a postback keeps the label as already rendered.
        if (!IsPostBack)
        {
            // The query value is HTML-encoded before it is placed inside the label's markup.
            lblSaveJob.Text = "You are going to save this Job( <font color=green><b>JobID:" + HttpUtility.HtmlEncode(Request.QueryString["JobID"].ToString().Trim()) + " </b></font>)";
        }
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        Response.Redirect("CandidateReg.aspx");
    }
    protected void btnAdminLogin_Click(object sender, ImageClickEventArgs e)
    {
        if (txtCandidate.Text != "")
        {
            // IDs shorter than two characters are compared whole, so an input such as "J" fails
            // the prefix check instead of making Substring throw.
            string idPrefix = txtCandidate.Text.Length >= 2 ? txtCandidate.Text.Substring(0, 2) : txtCandidate.Text;
            if (idPrefix == "JS")
            {
                string strConn = WRLJOB.GlobalConnection.common();
                System.Data.SqlClient.SqlConnection myconnection = new System.Data.SqlClient.SqlConnection(strConn);
                try
                {
                    myconnection.Open();
                    string saveid = "select ID from JobMaster where ID=@CanID";
                    // Yields the JobID only when this candidate, as found in JobMaster, already
                    // has this job saved; Convert.ToString turns a null result into an empty
                    // string.
                    string saved = "select JobID from SaveSearchedJob where JobID=@JobID and CanID in(select ID from JobMaster where ID=@CanID)";
                    System.Data.SqlClient.SqlCommand mycommand = new System.Data.SqlClient.SqlCommand(saved, myconnection);
                    mycommand.Parameters.AddWithValue("@CanID", txtCandidate.Text.Trim());
                    mycommand.Parameters.AddWithValue("@JobID", Request.QueryString["JobID"].ToString());
                    string checkIfSaved = Convert.ToString(mycommand.ExecuteScalar());
                    if (!string.IsNullOrEmpty(checkIfSaved))
                    {
                        lblMsg.Text = "You Have Already Saved This Job";
                    }
                    else
                    {
                        mycommand = new System.Data.SqlClient.SqlCommand(saveid, myconnection);
                        mycommand.Parameters.AddWithValue("@CanID", txtCandidate.Text.Trim());
                        // ExecuteScalar gives null when no JobMaster row matches, and null never
                        // equals the trimmed input, which leads to the not-registered branch.
                        string result = (string)mycommand.ExecuteScalar();
                        if (txtCandidate.Text.Trim() == result)
                        {
                            string savedJob = "insert into SaveSearchedJob(JobDesc,JobID,CanID)values(@JobDesc,@JobID,@CanID)";
                            mycommand = new System.Data.SqlClient.SqlCommand(savedJob, myconnection);
                            // A missing session value is stored as an empty description rather
                            // than null.
                            mycommand.Parameters.AddWithValue("@JobDesc", Convert.ToString(Session["JobDesc"]));
                            mycommand.Parameters.AddWithValue("@JobID", Request.QueryString["JobID"].ToString());
                            mycommand.Parameters.AddWithValue("@CanID", txtCandidate.Text.Trim());
                            int rowsSaved = mycommand.ExecuteNonQuery();
                            // Only exactly one inserted row counts as success.
                            if (rowsSaved == 1)
                            {
                                lblMsg.Text = "Job Saved Successfully";
                            }
                            else
                            {
                                lblMsg.Text = "Error!! While Saving Job";
                            }
                        }
                        else
                        {
                            lblMsg.Text = "You Are Not Registered With Us";
                            LinkButton1.Visible = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the steps above is shown as its encoded message instead of
                    // propagating.
                    lblMsg.Text = HttpUtility.HtmlEncode(ex.Message);
                }
                finally
                {
                    // Runs on every path, including after an exception.
                    myconnection.Close();
                }
            }
            else
            {
                lblMsg.Text = "Invalid User ID";
                return;
            }
        }
        else
        {
            lblMsg.Text = "Please Enter User ID";
        }
    }
}
