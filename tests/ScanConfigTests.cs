/*
 * Tests the scan settings pages end to end: most tests fetch and post the pages over HTTP and read
 * the results back out of the rendered HTML with regular expressions, while the last two build the
 * control in process over a fake HttpContext. Save always fetches the page first, so each post
 * carries the hidden fields of a real render before the chosen control values and the Save button
 * are laid over them. Since the in-memory SharePoint keeps one site per web URL, giving each test
 * its own path keeps settings saved by one test out of the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI.WebControls;
using Lorlevo.SharePoint2010.Features;
using Microsoft.SharePoint;
using Xunit;

namespace Lorlevo.Tests
{
    /// <summary>
    /// Runs against the pages served by stubs/host/start on PORT (default 8080). Each test has a
    /// web of its own, so each starts on a fresh list.
    /// </summary>
    public class ScanConfigTests
    {
        private static readonly string Host = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8080");
        /// <summary>
        /// Redirects are not followed, so a test can check the 302 to settings.aspx and its
        /// Location itself.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        private const string ConfigPage = "/_layouts/LorlevoScanConfig.aspx";
        private const string AlleRixPage = "/_layouts/AlleRix/MyCode.aspx";

        private static string Get(string web, string page)
        {
            HttpResponseMessage response = Client.GetAsync(Host + web + page).Result;
            // A failed or error page stops the test here, before any HTML is parsed.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Posts the page's own hidden fields with the given control values, as the browser does
        /// for a click on Save; unchecked boxes are left out.
        /// </summary>
        private static HttpResponseMessage Save(string web, string page, string control, Dictionary<string, string> values)
        {
            string html = Get(web, page);
            // The pattern expects the attributes in the order type, name, id, value; values are
            // HTML-decoded because FormUrlEncodedContent encodes them again on the way out.
            var form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => HttpUtility.HtmlDecode(m.Groups[2].Value));
            foreach (KeyValuePair<string, string> value in values)
                form[control + "$" + value.Key] = value.Value;
            // Adding the button's name and value is what makes the postback raise the Save click.
            form[control + "$bSave"] = "Save";
            return Client.PostAsync(Host + web + page, new FormUrlEncodedContent(form)).Result;
        }

        private static bool Checked(string html, string control, string id)
        {
            // Checkboxes are found by id, which joins control and field with "_" rather than the
            // "$" used in names.
            Match box = Regex.Match(html, "<input id=\"" + control + "_" + id + "\"[^>]*>");
            Assert.True(box.Success, id);
            return box.Value.Contains("checked=\"checked\"");
        }

        private static string Selected(string html, string control, string name)
        {
            Match select = Regex.Match(html, "<select name=\"" + Regex.Escape(control + "$" + name) + "\".*?</select>", RegexOptions.Singleline);
            Match selected = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            // With none marked, the browser shows the first option.
            return selected.Success ? selected.Groups[1].Value : Regex.Match(select.Value, "<option value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static string Resolution(string html, string control)
        {
            Match box = Regex.Match(html, "<input type=\"text\"[^>]*name=\"" + Regex.Escape(control + "$fldAutoRes") + "\"");
            Assert.True(box.Success);
            // With no value attribute the match fails and its group gives "", which is how an
            // empty resolution reads.
            return Regex.Match(box.Value, "value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static Dictionary<string, string> Settings(string format, string language, string resolution, params string[] boxes)
        {
            // The language list is posted and read under the key "ctl01", the same key AssertShows
            // uses.
            var values = new Dictionary<string, string> { { "fldFormat", format }, { "ctl01", language }, { "fldAutoRes", resolution } };
            foreach (string box in boxes)
                values[box] = "on";
            return values;
        }

        private static void AssertShows(string html, string control, string format, string language, string resolution, params string[] boxes)
        {
            Assert.Equal(format, Selected(html, control, "fldFormat"));
            Assert.Equal(language, Selected(html, control, "ctl01"));
            Assert.Equal(resolution, Resolution(html, control));
            // Every one of these eight boxes must be checked exactly when it is named, so a box
            // left out of the arguments must show unchecked.
            foreach (string box in new[] { "fldAutoName", "fldMultipage", "fldOverwrite", "fldProperties", "fldBlackWhite", "fldOCR", "fldSettings", "fldScanSelect" })
                Assert.True(boxes.Contains(box) == Checked(html, control, box), box);
        }

        private static void AssertRedirectsToSettings(string web, HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // The Location is absolute, built from the host, the web path and settings.aspx.
            Assert.Equal(Host + web + "/_layouts/settings.aspx", response.Headers.Location.ToString());
        }

        [Fact]
        public void FirstDisplayShowsTheSeededSettings()
        {
            string html = Get("/sites/show", ConfigPage);

            AssertShows(html, "ScanConfig1", "PDF", "5", "", "fldMultipage", "fldOverwrite", "fldProperties", "fldOCR", "fldSettings", "fldScanSelect");
        }

        [Fact]
        public void SaveStoresTheSettingsAndRedirects()
        {
            string web = "/sites/save";
            AssertRedirectsToSettings(web, Save(web, ConfigPage, "ScanConfig1", Settings("PNG", "8", "", "fldAutoName", "fldBlackWhite")));
            AssertShows(Get(web, ConfigPage), "ScanConfig1", "PNG", "8", "", "fldAutoName", "fldBlackWhite");

            // The second save unchecks the boxes set by the first, showing that a box omitted from
            // the post is stored as off.
            AssertRedirectsToSettings(web, Save(web, ConfigPage, "ScanConfig1", Settings("TIFF", "19", "300", "fldMultipage", "fldSettings")));
            AssertShows(Get(web, ConfigPage), "ScanConfig1", "TIFF", "19", "300", "fldMultipage", "fldSettings");
        }

        [Fact]
        public void CancelGoesToSiteSettingsWithoutPostback()
        {
            string html = Get("/sites/cancel", ConfigPage);

            Match cancel = Regex.Match(html, "<input type=\"submit\" name=\"ScanConfig1\\$bCancel\" value=\"Cancel\" onclick=\"([^\"]*)\"");
            // The click navigates to the web's settings page and returns false, so the form is
            // never posted.
            Assert.Equal("window.location='" + Host + "/sites/cancel/_layouts/settings.aspx';return false;", HttpUtility.HtmlDecode(cancel.Groups[1].Value));
        }

        [Fact]
        public void AlleRixPageSharesTheSettingsOfTheWeb()
        {
            string web = "/sites/allerix";
            // The AlleRix page hosts the control under another name; reading its save back through
            // the config page shows both pages use the same stored settings.
            AssertRedirectsToSettings(web, Save(web, AlleRixPage, "LorlevoScanControl111", Settings("GIF", "12", "150", "fldOverwrite")));

            AssertShows(Get(web, ConfigPage), "ScanConfig1", "GIF", "12", "150", "fldOverwrite");
        }

        private class SaveableScanConfig : ScanConfig
        {
            public void Save()
            {
                // The subclass only exists to reach this handler without a postback.
                bSave_Click(this, EventArgs.Empty);
            }
        }

        private static void UseRequest(string web)
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1" + web + ConfigPage, ""), new HttpResponse(new StringWriter()));
        }

        [Fact]
        public void ControlModeTakesOnlyItsThreeSpellings()
        {
            UseRequest("/sites/mode");
            ScanConfig control = new ScanConfig();

            // The setter takes any letter case and the getter gives back the spelling with only
            // its first letter capital.
            control.ControlMode = "EDIT";
            Assert.Equal("Edit", control.ControlMode);
            control.ControlMode = "edit";
            Assert.Equal("Edit", control.ControlMode);
            control.ControlMode = "NEW";
            Assert.Equal("New", control.ControlMode);
            control.ControlMode = "Display";
            Assert.Equal("Display", control.ControlMode);
        }

        [Fact]
        public void SaveWithoutTheListShowsTheErrorAndStays()
        {
            UseRequest("/sites/nolist");
            SaveableScanConfig control = new SaveableScanConfig();
            // The message is read from the same missing-list lookup that Save meets, so the label
            // text can be compared exactly.
            string message = Assert.Throws<ArgumentException>(() => SPContext.Current.Site.RootWeb.Lists["Lorlevo Scan Config"]).Message;

            control.Save();

            Label label = Assert.Single(control.Controls.OfType<Label>());
            Assert.Equal("ms-formvalidation", label.CssClass);
            Assert.Equal(message, label.Text);
            // No redirect location means the page stays put to show the error.
            Assert.Null(HttpContext.Current.Response.RedirectLocation);
        }
    }
}
