using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Net.Configuration;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using Xunit;
using ZENTEVEL.Utilities;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Plays the website's part: an ASP.NET application domain on the site folder (its web.config holds the
    /// settings of this assembly's config file), requests with a session and the logged-in user, and the mail folder.
    /// </summary>
    public class TestHost : MarshalByRefObject
    {
        /// <summary>
        /// The folder persists between runs; every copy below overwrites.
        /// </summary>
        public static readonly string SiteRoot = Path.Combine(Path.GetTempPath(), "zentevel-tests", "site");
        /// <summary>
        /// Mail is read from the SMTP pickup folder set in this assembly's config. Because that
        /// config becomes the site's web.config, both domains use the same folder.
        /// </summary>
        public static readonly string MailFolder = ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).SpecifiedPickupDirectory.PickupDirectoryLocation;
        /// <summary>
        /// Built once and kept for the process. Test parallelization is off for the assembly, so
        /// only one test at a time reaches the null check and the mail folder.
        /// </summary>
        private static TestHost _site;

        /// <summary>
        /// Runs a job of the website in the site's application domain, in a request whose session has the given user
        /// logged in; an exception there fails the calling test
        /// </summary>
        public static void RunInSite(Action job, Guid loggedInUserID = default(Guid), string role = "superadmin")
        {
            if (_site == null)
            {
                foreach (string folder in new[] { "bin", "Content/img/Category", "Content/img/SubCategory", "Content/img/Item/OriginalImages", "Content/Attachments", "Content/SellYourEquipment" })
                {
                    Directory.CreateDirectory(Path.Combine(SiteRoot, folder));
                }
                // ASP.NET loads assemblies from the site's bin. CreateApplicationHost needs
                // TestHost's assembly there, and the library's assemblies go along with it.
                foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                {
                    File.Copy(file, Path.Combine(SiteRoot, "bin", Path.GetFileName(file)), true);
                }
                Directory.CreateDirectory(Path.Combine(SiteRoot, "EmailTemplates"));
                // Throws if the test output has no EmailTemplates folder.
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmailTemplates")))
                {
                    File.Copy(file, Path.Combine(SiteRoot, "EmailTemplates", Path.GetFileName(file)), true);
                }
                // The site domain reads web.config, so the test config is copied there to give it
                // the same connection string and mail settings.
                File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(SiteRoot, "web.config"), true);
                _site = (TestHost)ApplicationHost.CreateApplicationHost(typeof(TestHost), "/", SiteRoot);
            }
            // The job crosses into the site's domain, so callers pass static methods. A delegate
            // whose target cannot be serialized cannot be sent.
            string error = _site.Run(job, loggedInUserID, role);
            if (error != null)
            {
                // Only the text of the failure comes back, so the site's exception type never has
                // to load in this domain.
                throw new Exception("The job failed in the site: " + error);
            }
        }

        public string Run(Action job, Guid loggedInUserID, string role)
        {
            try
            {
                // A request for default.aspx with its output discarded, so the code under test has
                // an HttpContext.
                HttpContext context = new HttpContext(new SimpleWorkerRequest("default.aspx", "", TextWriter.Null));
                // A new session ID on every call means no session values carry over from one job
                // to the next.
                SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(Guid.NewGuid().ToString(),
                    new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
                HttpContext.Current = context;
                SessionValues.LoggedInUserID = loggedInUserID;
                SessionValues.LoggedInUserRole = role;
                job();
                return null;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                // Cleared even when the job throws, so a later job never sees this request.
                HttpContext.Current = null;
            }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease keeps the proxy in _site alive for the whole run, however long tests
            // sit between calls.
            return null;
        }

        /// <summary>
        /// Runs SQL on the database directly, as the website's other parts do
        /// </summary>
        public static int ExecuteSql(string sql)
        {
            using (SqlConnection connection = new SqlConnection(Utility.GetDBConnectionString()))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the mails written to the pickup folder and removes them
        /// </summary>
        public static string[] TakeMails()
        {
            // Created first, so GetFiles does not throw before any mail has been sent.
            Directory.CreateDirectory(MailFolder);
            string[] files = Directory.GetFiles(MailFolder, "*.eml");
            string[] mails = Array.ConvertAll(files, File.ReadAllText);
            // Each mail is returned once; the next call sees only mails written after this one.
            Array.ForEach(files, File.Delete);
            return mails;
        }
    }

    /// <summary>
    /// A file posted with a form
    /// </summary>
    public class PostedFile : HttpPostedFileBase
    {
        private readonly string _fileName;
        private readonly byte[] _content;

        public PostedFile(string fileName, byte[] content)
        {
            _fileName = fileName;
            _content = content;
        }

        public override string FileName { get { return _fileName; } }
        public override int ContentLength { get { return _content.Length; } }
        /// <summary>
        /// A new stream on every call, so each reader starts at position 0.
        /// </summary>
        public override Stream InputStream { get { return new MemoryStream(_content); } }
        public override void SaveAs(string filename) { File.WriteAllBytes(filename, _content); }
    }
}
