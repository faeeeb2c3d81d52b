using System;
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
    /// Plays the website's part: the request, its session with the logged-in user, the site folder for MapPath and the mail folder.
    /// </summary>
    public static class TestHost
    {
        public static readonly string SiteRoot = Path.Combine(Path.GetTempPath(), "zentevel-tests", "site");
        public static readonly string MailFolder = Path.Combine(Path.GetTempPath(), "zentevel-tests", "mail");

        static TestHost()
        {
            AppDomain.CurrentDomain.SetData(".appPath", SiteRoot + "/");
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            foreach (string folder in new[] { "Content/img/Category", "Content/img/SubCategory", "Content/img/Item/OriginalImages", "Content/Attachments", "Content/SellYourEquipment" })
            {
                Directory.CreateDirectory(Path.Combine(SiteRoot, folder));
            }
            Directory.CreateDirectory(MailFolder);
        }

        /// <summary>
        /// Starts a request with a new session in which the given user is logged in
        /// </summary>
        public static void StartRequest(Guid loggedInUserID, string role = "superadmin")
        {
            HttpContext context = new HttpContext(new SimpleWorkerRequest("default.aspx", "", TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(Guid.NewGuid().ToString(),
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            SessionValues.LoggedInUserID = loggedInUserID;
            SessionValues.LoggedInUserRole = role;
        }

        /// <summary>
        /// Returns the mails written to the pickup folder and removes them
        /// </summary>
        public static string[] TakeMails()
        {
            string[] files = Directory.GetFiles(MailFolder, "*.eml");
            string[] mails = Array.ConvertAll(files, File.ReadAllText);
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
        public override Stream InputStream { get { return new MemoryStream(_content); } }
        public override void SaveAs(string filename) { File.WriteAllBytes(filename, _content); }
    }
}
