using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ZENTEVEL.BE;
using ZENTEVEL.BE.Models;
using ZENTEVEL.Utilities;

namespace ZENTEVEL.DAL
{
    /// <summary>
    /// Data access of quotes: quote IDs, salesmen, contacts and quote sources
    /// </summary>
    public static class QuoteDAL
    {
        /// <summary>
        /// This method returns the number of quotes that have the given quote ID
        /// </summary>
        public static int CheckIsQuoteIDAlreadyExists(string QuoteID)
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                return dbContext.Database.SqlQuery<int>("CheckIsQuoteIDAlreadyExists @QuoteID",
                    new SqlParameter("@QuoteID", SqlDbType.VarChar, 100) { Value = QuoteID }).FirstOrDefault();
            }
        }

        /// <summary>
        /// This method returns the active salesmen
        /// </summary>
        public static List<Salesman> GetSalesman()
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                return dbContext.Database.SqlQuery<Salesman>("GetSalesman").ToList();
            }
        }

        /// <summary>
        /// This method returns the salesman a quote is assigned to
        /// </summary>
        public static Salesman GetSalesman(string quoteId)
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                return dbContext.Database.SqlQuery<Salesman>("GetSalesmanByQuoteID @QuoteID",
                    new SqlParameter("@QuoteID", SqlDbType.VarChar, 100) { Value = quoteId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// This method returns the contact of a quote
        /// </summary>
        public static Contact GetContactDetails(string quoteId)
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                return dbContext.Database.SqlQuery<Contact>("GetContactDetailsByQuoteID @QuoteID",
                    new SqlParameter("@QuoteID", SqlDbType.VarChar, 100) { Value = quoteId }).FirstOrDefault();
            }
        }

        /// <summary>
        /// This method assigns a quote to a user
        /// </summary>
        public static void ReassignQuote(string quoteId, Guid userId)
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                dbContext.Database.ExecuteSqlCommand("ReassignQuote @QuoteID, @UserID",
                    new SqlParameter("@QuoteID", SqlDbType.VarChar, 100) { Value = quoteId },
                    new SqlParameter("@UserID", SqlDbType.UniqueIdentifier) { Value = userId });
            }
        }

        /// <summary>
        /// This method returns the sources a quote can come from
        /// </summary>
        public static List<QuoteFrom> GetQuoteFrom()
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                return dbContext.Database.SqlQuery<QuoteFrom>("GetQuoteFrom").ToList();
            }
        }

        /// <summary>
        /// This method returns the contact information of a contact
        /// </summary>
        public static Contact GetContactInformation(int contactID)
        {
            using (ZENTEVELEntities dbContext = new ZENTEVELEntities())
            {
                return dbContext.Database.SqlQuery<Contact>("GetContactInformation @ContactID",
                    new SqlParameter("@ContactID", SqlDbType.Int) { Value = contactID }).FirstOrDefault();
            }
        }
    }
}
