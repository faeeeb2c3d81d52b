using System;
using System.Configuration;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text.RegularExpressions;
using ZENTEVEL.BLL.Utilities;

namespace ZENTEVEL.Utilities
{
    /// <summary>
    /// This class represents application wide utility methods: settings, mail, email templates and text formatting
    /// </summary>
    public class Utility
    {
        #region Private Member Variables
        /// <summary>
        /// Volatile so that the unlocked first check in GetInstance sees only a fully constructed
        /// instance.
        /// </summary>
        private static volatile Utility _instance;
        private static object _lockingObject = new object();
        /// <summary>
        /// System.Random is not thread safe, so it is used only under the lock on _lockingObject.
        /// </summary>
        private static Random _random = new Random();
        #endregion

        #region Public Methods
        /// <summary>
        /// This method returns application wide instance of Utility class
        /// </summary>
        public static Utility GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockingObject)
                {
                    // Checked again under the lock, so two threads that both passed the first
                    // check create only one instance.
                    if (_instance == null)
                    {
                        _instance = new Utility();
                    }
                }
            }
            return _instance;
        }

        /// <summary>
        /// This method fetches value for a given key from web.config's appsetting section
        /// </summary>
        public static string GetWebConfigVar(string varName)
        {
            return Util.GetInstance().GetWebConfigVar(varName);
        }

        /// <summary>
        /// This method returns the connection string of the database
        /// </summary>
        public static string GetDBConnectionString()
        {
            return ConfigurationManager.ConnectionStrings["ZENTEVELEntities"].ConnectionString;
        }

        /// <summary>
        /// This method returns the default language of the website
        /// </summary>
        public static int DefaultLanguateID()
        {
            // A null setting gives 0, and text that is not a whole number throws FormatException.
            return Convert.ToInt32(GetWebConfigVar("LanguageID"));
        }

        /// <summary>
        /// This method returns the ID of the website
        /// </summary>
        public static int GetWebsiteID()
        {
            return Convert.ToInt32(GetWebConfigVar("WebsiteID"));
        }

        /// <summary>
        /// This method returns a random number of six digits used in quote IDs
        /// </summary>
        public static string GenerateRandomID()
        {
            lock (_lockingObject)
            {
                // The upper bound is exclusive, so values run from 100000 to 999999 and always
                // have six digits; values can repeat between calls.
                return _random.Next(100000, 1000000).ToString();
            }
        }

        /// <summary>
        /// This method formats a text to be used in a rewritten URL
        /// </summary>
        public static string FormatTextForURLRewrite(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Each run of characters other than letters, digits and @._- becomes one hyphen, and
            // then the outer hyphens are removed: " Café & Bar (new) " gives "Caf-Bar-new".
            return Regex.Replace(text.Trim(), @"[^a-zA-Z0-9@._-]+", "-").Trim('-');
        }

        /// <summary>
        /// This method returns the URL of a user's profile image
        /// </summary>
        public static string GetUserProfileImage(string imageName)
        {
            if (string.IsNullOrEmpty(imageName))
            {
                // A missing name gives null, not an empty text, and callers must check for it.
                return null;
            }
            return GetWebConfigVar("SiteURL") + GetWebConfigVar("UserProfileImagePath") + imageName;
        }

        /// <summary>
        /// This method sends an email; address lists are comma separated
        /// </summary>
        public static bool SendMail(string from, string to, string cc, string bcc, string subject, string body, bool isBodyHtml, string[] attachments = null)
        {
            try
            {
                using (MailMessage message = new MailMessage())
                {
                    // MailAddress throws on an empty or malformed sender; every failure here is
                    // logged and gives false.
                    message.From = new MailAddress(from);
                    AddAddresses(message.To, to);
                    AddAddresses(message.CC, cc);
                    AddAddresses(message.Bcc, bcc);
                    message.Subject = subject;
                    message.Body = body;
                    message.IsBodyHtml = isBodyHtml;
                    if (attachments != null)
                    {
                        foreach (string attachment in attachments)
                        {
                            if (!string.IsNullOrEmpty(attachment))
                            {
                                // The Attachment opens its file when it is made, so a missing path
                                // fails the whole send.
                                message.Attachments.Add(new Attachment(attachment));
                            }
                        }
                    }
                    using (SmtpClient client = new SmtpClient())
                    {
                        // Mono's SmtpClient does not take the delivery method from the configuration
                        SmtpSection smtpSection = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                        if (smtpSection != null && smtpSection.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
                        {
                            client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                            client.PickupDirectoryLocation = smtpSection.SpecifiedPickupDirectory.PickupDirectoryLocation;
                        }
                        client.Send(message);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in SendMail() method of Utility.cs", ex);
                return false;
            }
        }

        /// <summary>
        /// This method returns the text of an email template from the folder the EmailTemplatePath setting names
        /// (relative to the application's folder), or an empty text when there is none
        /// </summary>
        public string GetEmailTemplateText(string templateName)
        {
            string templateText = string.Empty;
            try
            {
                // A null setting or a null templateName makes Path.Combine throw, which is logged;
                // a file that does not exist gives an empty text with no log entry.
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetWebConfigVar("EmailTemplatePath"), templateName);
                if (File.Exists(path))
                {
                    templateText = File.ReadAllText(path);
                }
            }
            catch (Exception ex)
            {
                SystemMessaging.WriteToLog("Error in GetEmailTemplateText() method of Utility.cs", ex);
            }
            return templateText;
        }
        #endregion

        #region Private Methods
        private static void AddAddresses(MailAddressCollection addresses, string list)
        {
            if (!string.IsNullOrEmpty(list))
            {
                // Splits on semicolons as well as commas and drops empty entries: "x; y," gives
                // "x" and "y".
                foreach (string address in list.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // A malformed address throws FormatException here and fails the whole send.
                    addresses.Add(address.Trim());
                }
            }
        }
        #endregion
    }
}
