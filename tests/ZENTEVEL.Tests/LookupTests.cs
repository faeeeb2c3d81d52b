/*
 * Checks the seeded lookup data the tests expect: five countries in a fixed display order, the
 * states of a country, and redirects from old URLs to new ones. Util and UtilityBLL expose the
 * same country and state data in several shapes, and each shape is expected to agree.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using ZENTEVEL.BLL;
using ZENTEVEL.BLL.Utilities;

namespace ZENTEVEL.Tests
{
    /// <summary>
    /// Countries, states and old-URL redirects
    /// </summary>
    public class LookupTests
    {
        [Fact]
        public void CountriesComeInDisplayOrderEveryWay()
        {
            Util util = new Util();
            UtilityBLL utilityBLL = new UtilityBLL();
            // Fills _countries on this instance, which is read at the end.
            utilityBLL.GetCountries();

            string[] expected = { "United States", "Canada", "Mexico", "United Kingdom", "Germany" };
            Assert.Equal(expected, util.GetCountryList().Select(c => c.CountryName));
            Assert.Equal(expected, util.Countries.Select(c => c.CountryName));
            Assert.Equal(expected, util.CountriesSLI.Select(c => c.Text));
            // List item values are country IDs as text; Canada, second in display order, has ID 2.
            Assert.Equal("2", util.CountriesSLI[1].Value);
            Assert.Equal(expected, utilityBLL._countries.Select(c => c.CountryName));
        }

        [Fact]
        public void StatesAreThoseOfTheCountryAskedFor()
        {
            Util util = new Util();
            UtilityBLL utilityBLL = new UtilityBLL();

            Assert.Equal(50, util.StatesByCountry.Count);
            Assert.Equal("Alabama", util.StatesByCountry[0].Name);
            // StatesByCountry follows CountryID. It starts at a country with 50 states beginning
            // with Alabama, and changing CountryID changes the next read.
            util.CountryID = 2;
            Assert.Equal("Alberta", util.StatesByCountry[0].Name);
            Assert.Equal(10, util.GetStateList(2).Count);
            utilityBLL.GetStateListByCountryID(3);
            Assert.Equal(new[] { "Baja California", "Jalisco", "Nuevo Leon" }, utilityBLL._states.Select(s => s.Name));
            Assert.Empty(util.GetStateList(999));
        }

        [Fact]
        public void OldURLIsRedirectedToItsNewURL()
        {
            // A GUID keeps the old URL unique, so the row inserted here is the only match.
            string oldURL = "/old/" + Guid.NewGuid().ToString("N");
            TestHost.ExecuteSql("INSERT INTO URLRedirect (OldURL, NewURL) VALUES ('" + oldURL + "', '/food-equipment/ovens')");

            DataTable found = new RedirectURLServices().Rewrite_BeginRequest(oldURL);
            // An unknown URL gives an empty table, not null.
            DataTable unknown = new RedirectURLServices().Rewrite_BeginRequest("/old/unknown");

            Assert.Single(found.Rows);
            Assert.Equal("/food-equipment/ovens", found.Rows[0]["NewURL"]);
            Assert.Empty(unknown.Rows);
        }
    }
}
