/*
 * Edits scanner settings that are stored as title/value rows in a list on the site collection's
 * root web. CreateChildControls opens that list, or creates and seeds it under elevated privileges
 * when the lookup fails. It reads every row into a hashtable keyed by title and builds a
 * two-column table of labelled inputs whose initial state comes from those values. Save posts back
 * to bSave_Click, which writes each input's value into the row with the matching title, adds any
 * row still missing, and redirects to the web's settings page. Cancel navigates to the same page
 * in the browser without posting back.
 */
using System;
using System.Linq;
using System.Web;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using System.Security.Principal;

namespace Lorlevo.SharePoint2010.Features
{
    /// <summary>
    /// As a naming container, the control prefixes the IDs of its child controls, such as
    /// fldAutoName, with its own ID on the page, so they stay distinct from other controls.
    /// </summary>
    [ToolboxData("<{0}:ScanConfig runat=server></{0}:ScanConfig>")]
    public class ScanConfig : System.Web.UI.WebControls.WebControl, INamingContainer
    {
        /// <summary>
        /// The same title is used to look up and to create the list, so changing it makes every
        /// site get a new list seeded with the CreateList defaults.
        /// </summary>
        private const string sConfigName = "Lorlevo Scan Config";

        /// <summary>
        /// Set in CreateChildControls and used only there to fill the form; bSave_Click looks the
        /// list up again instead of using this field.
        /// </summary>
        private SPList oList;
        /// <summary>
        /// Written only by the ControlMode setter, so it holds the enum's zero value until that
        /// setter matches a mode.
        /// </summary>
        SPControlMode mControlMode;
        /// <summary>
        /// Outer table with one row per setting plus a final row that holds buttonsTable nested
        /// inside it.
        /// </summary>
        Table controlsTable;
        Table buttonsTable;

        HtmlInputHidden tbAction;

        /// <summary>
        /// The resolution is saved exactly as typed, with no parsing, and a blank box is saved as
        /// empty text.
        /// </summary>
        TextBox fAutoRes;
        CheckBox cbAutoName;
        DropDownList comboLanguage;

        /// <summary>
        /// The items are added by text, so each item's value equals its text and SelectedValue
        /// yields the format name, e.g. PDF.
        /// </summary>
        DropDownList cbFormat;
        /// <summary>
        /// Each checkbox maps to one list row whose value is stored as the text TRUE or FALSE.
        /// </summary>
        CheckBox cbMultipage;
        CheckBox cbOverwrite;
        CheckBox cbProperties;
        CheckBox cbBlackWhite;
        CheckBox cbOCR;
        CheckBox cbShowSettings;
        CheckBox cbScannerSelect;

        Button bSave;
        Button bCancel;

        /// <summary>
        /// Creates every input once per instance with a fixed ID. Layout, placement and initial
        /// values are applied later, in CreateChildControls.
        /// </summary>
        public ScanConfig()
        {
            controlsTable = new Table();
            buttonsTable = new Table();

            tbAction = new HtmlInputHidden();


            fAutoRes = new TextBox();
            // Posted form values are matched back to the controls by these IDs, so the IDs must
            // stay the same across requests.
            fAutoRes.ID = "fldAutoRes";
            fAutoRes.Width = Unit.Percentage(80);

            cbAutoName = new CheckBox();
            cbAutoName.ID = "fldAutoName";
            // Each click calls the page-level script function ws_autonameclick with the checkbox
            // element.
            cbAutoName.Attributes.Add("onclick", "ws_autonameclick(this)");

            cbMultipage = new CheckBox();
            cbMultipage.ID = "fldMultipage";

            cbOverwrite = new CheckBox();
            cbOverwrite.ID = "fldOverwrite";

            cbProperties = new CheckBox();
            cbProperties.ID = "fldProperties";

            cbShowSettings = new CheckBox();
            cbShowSettings.ID = "fldSettings";
            cbShowSettings.Attributes.Add("onclick", "ws_showsettingsclick(this)");

            cbScannerSelect = new CheckBox();
            cbScannerSelect.ID = "fldScanSelect";

            cbOCR = new CheckBox();
            cbOCR.ID = "fldOCR";

            cbBlackWhite = new CheckBox();
            cbBlackWhite.ID = "fldBlackWhite";

            cbFormat = new DropDownList();
            cbFormat.ID = "fldFormat";
            cbFormat.Items.Add("TIFF");
            cbFormat.Items.Add("PDF");
            cbFormat.Items.Add("JPEG");
            cbFormat.Items.Add("GIF");
            cbFormat.Items.Add("PNG");
            cbFormat.Items.Add("BMP");



            // Each item pairs a display name with a numeric code held as text, and the code, not
            // the name, is what bSave_Click stores under LANGUAGE. English, code 5, is added
            // first, so it stays selected when no stored value is applied.
            comboLanguage = new DropDownList();
            ListItem itm = new ListItem("English", "5"); 
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Chinese Simplified", "0"); 
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Chinese_traditional", "1");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Czech", "2");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Danish", "3");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Dutch", "4");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Finnish", "6");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("French", "7");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("German", "8");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Greek", "9");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Hungarian", "10");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Italian", "11");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Japanese", "12");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Korean", "13");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Norwegian", "14");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Polish", "15");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Portuguese", "16");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Russian", "17");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Spanish", "18");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Swedish", "19");
            comboLanguage.Items.Add(itm);
            itm = new ListItem("Turkish", "20");
            comboLanguage.Items.Add(itm);

            bSave = new Button();
            bSave.Text = "Save";
            bSave.ID = "bSave";
            bSave.CssClass = "ms-ButtonHeightWidth";
            // The client function runs before the postback. Its return value is not passed back to
            // the browser, so it does not stop the server-side Click handler.
            bSave.OnClientClick = "wsnum_save();";
            bSave.Click += new EventHandler(bSave_Click);


            bCancel = new Button();
            bCancel.Text = "Cancel";
            bCancel.ID = "bCancel";
            bCancel.CssClass = "ms-ButtonHeightWidth";
            // The URL is computed at construction time, so a current SharePoint context must
            // already exist when the control is created.
            string sUrl = GetOperationsURL();
            // Returning false cancels the form submit, so Cancel only navigates away and nothing
            // is saved.
            bCancel.OnClientClick = "window.location='" + sUrl + "';return false;";

        } // End Constructor

        /// <summary>
        /// Performs an upsert in two passes. The first pass overwrites the rows whose title matches
        /// a known key and records each key it sees in a bf flag. The second pass adds a row for
        /// every key whose flag is still false. On a list built by CreateList, the OCR and LANGUAGE
        /// rows are absent, so the first save adds those two rows. Any exception shows its message
        /// in a label instead of redirecting.
        /// </summary>
        protected void bSave_Click(Object sender, EventArgs e)
        {

            try
            {
                // One flag per key; a flag stays false only when no row with that title exists.
                bool bfAutoRes = false;
                bool bfAutoName = false;
                bool bfFormat = false;
                bool bfMultipage = false;
                bool bfOverwrite = false;
                bool bfProperties = false;
                bool bfBlackWhite = false;
                bool bfShowSettings = false;
                bool bfScanSelect = false;
                bool bfOCR = false;
                bool bfLanguage = false;
                // Reads from the root web of the current site collection, the same list
                // CreateChildControls fills the form from. The indexer throws when the list is
                // absent, and that lands in the catch.
                SPList myList = SPContext.Current.Site.RootWeb.Lists[sConfigName];

                // Titles are compared exactly and case-sensitively, so a row titled "ocr" is not
                // matched and a new OCR row is added. If several rows share a title, each of them
                // is overwritten.
                foreach (SPListItem itm in myList.Items)
                {
                    if (itm.Title == "AUTORESOLUTION")
                    {
                        // Each row is saved by its own Update call, so a failure partway through
                        // leaves the earlier rows already written.
                        itm["Value"] = fAutoRes.Text;
                        itm.Update();
                        bfAutoRes = true;
                    }
                    else    
                    if (itm.Title == "AUTONAME")
                    {
                        // The upper-case TRUE/FALSE text matches what CreateChildControls compares
                        // against after upper-casing the stored value.
                        if (cbAutoName.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfAutoName = true;
                    }
         else   if (itm.Title == "FORMAT")
                    {
                        itm["Value"] = cbFormat.SelectedValue;
                        itm.Update();
                        bfFormat = true;
                    }
         else   if (itm.Title == "MULTIPAGE")
                    {
                        if (cbMultipage.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfMultipage = true;
                    }
         else   if (itm.Title == "OVERWRITE")
                    {
                        if (cbOverwrite.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfOverwrite = true;
                    }
         else   if (itm.Title == "SHOWPROPERTIES")
                    {
                        if (cbProperties.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfProperties = true;
                    }
         else   if (itm.Title == "BLACKWHITE")
                    {
                        if (cbBlackWhite.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfBlackWhite = true;
                    }
         else   if (itm.Title == "SHOWSETTINGS")
                    {
                        if (cbShowSettings.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfShowSettings = true;
                    }
         else   if (itm.Title == "SCANSELECT")
                    {
                        if (cbScannerSelect.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfScanSelect = true;
                    }
         else   if (itm.Title == "OCR")
                    {
                        if (cbOCR.Checked)
                            itm["Value"] = "TRUE";
                        else
                            itm["Value"] = "FALSE";
                        itm.Update();
                        bfOCR = true;
                    }
         else   if (itm.Title == "LANGUAGE")
                    {
                        // When nothing is selected, the value falls back to code 5, the English
                        // entry.
                        if (comboLanguage.SelectedItem != null)
                            itm["Value"] = comboLanguage.SelectedValue;
                        else
                            itm["Value"] = "5";
                        itm.Update();
                        bfLanguage = true;
                    }


                }

                // Adds the rows the first pass did not find, using the same values the update
                // branches would write.
                if (!bfAutoRes)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "AUTORESOLUTION";
                    iNew["Value"] = fAutoRes.Text;
                    iNew.Update();
                }

                if (!bfAutoName)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "AUTONAME";
                    if (cbAutoName.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfFormat)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "FORMAT";
                    iNew["Value"] = cbFormat.SelectedValue;
                    iNew.Update();
                }

                if (!bfMultipage)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "MULTIPAGE";
                    if (cbMultipage.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfOverwrite)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "OVERWRITE";
                    if (cbOverwrite.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfProperties)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "SHOWPROPERTIES";
                    if (cbProperties.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfBlackWhite)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "BLACKWHITE";
                    if (cbBlackWhite.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfOCR)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "OCR";
                    if (cbOCR.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfLanguage)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "LANGUAGE";
                    if (comboLanguage.SelectedItem != null)
                        iNew["Value"] = comboLanguage.SelectedValue;
                    else
                        iNew["Value"] = "5";
                    iNew.Update();
                }

                if (!bfShowSettings)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "SHOWSETTINGS";
                    if (cbShowSettings.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }

                if (!bfScanSelect)
                {
                    SPListItem iNew = myList.Items.Add();
                    iNew["Title"] = "SCANSELECT";
                    if (cbScannerSelect.Checked)
                        iNew["Value"] = "TRUE";
                    else
                        iNew["Value"] = "FALSE";
                    iNew.Update();
                }


                // Reached only after every row has been written; with endResponse true, the rest
                // of the request does not run.
                Page.Response.Redirect(GetOperationsURL(), true);

            }
            catch (Exception ex1)
            {
                // The label is appended after controlsTable, so the message appears below the
                // buttons and the form stays on the page.
                Label label = new Label();
                label.Text = ex1.Message;
                label.CssClass = "ms-formvalidation";
                this.Controls.Add(label);
            }
        }

        /// <summary>
        /// Builds the settings page URL under the current web, not the root web, and adds a slash
        /// only when one is missing. For example, both ".../sites/a" and ".../sites/a/" become
        /// ".../sites/a/_layouts/settings.aspx".
        /// </summary>
        private string GetOperationsURL()
        {
            string UrlBase = SPContext.Current.Web.Url;
            if (UrlBase.EndsWith("/") == false)
                UrlBase = UrlBase + "/";
            UrlBase = UrlBase + "_layouts/settings.aspx";
            return UrlBase;
        }






        /// <summary>
        /// Adds nothing to the base load; all setup happens in the constructor and
        /// CreateChildControls.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        
           
        }


        /// <summary>
        /// The setter maps the text EDIT, NEW or Display to SPControlMode. Matching is
        /// case-sensitive, and null or any other text leaves the mode unchanged. The getter returns
        /// the enum name, e.g. Edit, so only Display reads back in a form the setter accepts.
        /// </summary>
        public string ControlMode
        {
            get { return Enum.GetName(mControlMode.GetType(), mControlMode); }
            set
            {
                if (value != null)
                {
                    switch (value)
                    {
                        case "EDIT": mControlMode = SPControlMode.Edit; return;
                        case "NEW": mControlMode = SPControlMode.New; return;
                        case "Display": mControlMode = SPControlMode.Display; return;
                    }
                }
            }
        }



        /// <summary>
        /// Looks up or creates the settings list, reads every row into a title-to-value table, then
        /// adds one labelled row per setting and applies the stored value to its input. Rows marked
        /// Alt put the ms-featurealtrow class on both cells. Save and Cancel go in a nested table
        /// in the last row.
        /// </summary>
        protected override void CreateChildControls()
        {
      


            TableRow row;
            TableCell cellLeft;
            TableCell cellRight;

            // controlsTable is added first, so anything added to Controls later, such as the error
            // label from bSave_Click, renders after it.
            this.Controls.Add(controlsTable);
            
            controlsTable.Width = Unit.Percentage(90);

            Hashtable ht = new Hashtable();

            // This is the same root web that bSave_Click writes to, so the form and the save use
            // one list even when the page runs on a subsite.
            SPWeb root = SPContext.Current.Site.RootWeb;

            try
            {
                // The indexer throws when no list has this title, and the catch treats any failure
                // here as a missing list.
                oList = root.Lists[sConfigName];

            }
            catch
            {

                // CreateList runs inside the elevated delegate, and oList receives its result
                // through the closure.
                SPSecurity.RunWithElevatedPrivileges(delegate()
               {
                   oList = CreateList();
               });


            }




            // Hashtable.Add throws when two rows share a title, so titles must stay unique in the
            // list. A null Value is read as empty text.
            foreach (SPListItem itm in oList.Items)
            {
                string sval = "";
                if (itm["Value"] != null)
                    sval = itm["Value"].ToString();

                ht.Add(itm.Title, sval);
            }

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Autogenerated Name";
            cellLeft.Width = Unit.Pixel(300);
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);
            cellRight.Controls.Add(cbAutoName);

            // Only the stored text TRUE, in any letter case, checks the box; if the row is
            // missing, the box is left as it is.
            if (ht.Contains("AUTONAME"))
            {
                cbAutoName.Checked = ht["AUTONAME"].ToString().ToUpper() == "TRUE";
            }

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Format";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);

            // Alt
            cellLeft.CssClass = "ms-featurealtrow";
            cellRight.CssClass = "ms-featurealtrow";


            cbFormat.Width = Unit.Pixel(300);
            cellRight.Controls.Add(cbFormat);

            // A stored value must match one of the six format items. PDF is selected when the
            // FORMAT row is missing.
            if (ht.Contains("FORMAT"))
                cbFormat.SelectedValue = ht["FORMAT"].ToString();
            else
                cbFormat.SelectedValue = "PDF";


            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Create Multipage Document";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);
            cellRight.Controls.Add(cbMultipage);

            if (ht.Contains("MULTIPAGE"))
            {
                cbMultipage.Checked = ht["MULTIPAGE"].ToString().ToUpper() == "TRUE";
            }

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Overwrite existing document(s)";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);

            // Alt
            cellLeft.CssClass = "ms-featurealtrow";
            cellRight.CssClass = "ms-featurealtrow";

            cellRight.Controls.Add(cbOverwrite);

            if (ht.Contains("OVERWRITE"))
            {
                cbOverwrite.Checked = ht["OVERWRITE"].ToString().ToUpper() == "TRUE";
            }

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Show Document Properties";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);
            cellRight.Controls.Add(cbProperties);

            if (ht.Contains("SHOWPROPERTIES"))
            {
                cbProperties.Checked = ht["SHOWPROPERTIES"].ToString().ToUpper() == "TRUE";
            }

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Scan in Black and White";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);

            // Alt
            cellLeft.CssClass = "ms-featurealtrow";
            cellRight.CssClass = "ms-featurealtrow";

            cellRight.Controls.Add(cbBlackWhite);

            if (ht.Contains("BLACKWHITE"))
            {
                cbBlackWhite.Checked = ht["BLACKWHITE"].ToString().ToUpper() == "TRUE";
            }


            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Use OCR";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);
            cellRight.Controls.Add(cbOCR);

            // OCR is the only checkbox set to checked when its row is missing, which is the case
            // for a list created by CreateList.
            if (ht.Contains("OCR"))
            {
                cbOCR.Checked = ht["OCR"].ToString().ToUpper() == "TRUE";
            }
            else
                cbOCR.Checked = true;

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "OCR Language";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);
            // Alt
            cellLeft.CssClass = "ms-featurealtrow";
            cellRight.CssClass = "ms-featurealtrow";

            comboLanguage.Width = Unit.Pixel(300);
            cellRight.Controls.Add(comboLanguage);


            // Without a LANGUAGE row the first item, English, stays selected; a stored code must
            // match one of the item values.
            if (ht.Contains("LANGUAGE"))
            {
                comboLanguage.SelectedValue = ht["LANGUAGE"].ToString();
            }




            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Resolution";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);

            // CreateList seeds this row without a Value, so it reads back as empty text, which the
            // hint below describes as using the default scanner settings.
            if (ht.Contains("AUTORESOLUTION"))
                fAutoRes.Text = ht["AUTORESOLUTION"].ToString();
            else
                fAutoRes.Text = "";

            // A nested one-column table stacks the hint text above the text box inside the
            // right-hand cell.
            Table tRes = new Table();
            tRes.Width = Unit.Pixel(300);

            cellRight.Controls.Add(tRes);

            TableRow rRes = new TableRow();
            tRes.Rows.Add(rRes);

            TableCell celRes = new TableCell();
            rRes.Cells.Add(celRes);
            celRes.Text = "<span class='ms-formdescription'>Leave this field blank to use default scanner settings</span>";
            rRes = new TableRow();
            tRes.Rows.Add(rRes);
            TableCell celRes2 = new TableCell();
            rRes.Cells.Add(celRes2);
            fAutoRes.Width = Unit.Pixel(300);
            celRes2.Controls.Add(fAutoRes);

            // Spacer row spanning both columns that separates the rows above it from the two rows
            // that follow.
            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.ColumnSpan = 2;
            cellLeft.Text = "&nbsp;";
            row.Cells.Add(cellLeft);
            cellLeft.CssClass = "ms-formlabel";




            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Show Settings page to the end-user";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);

            // Alt
            cellLeft.CssClass = "ms-featurealtrow";
            cellRight.CssClass = "ms-featurealtrow";

            cellRight.Controls.Add(cbShowSettings);

            if (ht.Contains("SHOWSETTINGS"))
            {
                cbShowSettings.Checked = ht["SHOWSETTINGS"].ToString().ToUpper() == "TRUE";
            }

            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.Text = "Show select scanner dialog";
            row.Cells.Add(cellLeft);
            cellRight = new TableCell();
            row.Cells.Add(cellRight);

            cellRight.Controls.Add(cbScannerSelect);

            if (ht.Contains("SCANSELECT"))
            {
                cbScannerSelect.Checked = ht["SCANSELECT"].ToString().ToUpper() == "TRUE";
            }

            // buttons
            row = new TableRow();
            controlsTable.Rows.Add(row);
            cellLeft = new TableCell();
            cellLeft.ColumnSpan = 2;
            cellLeft.CssClass = "ms-descriptiontext";
            // buttonsTable is nested in a cell that spans both columns, so Save and Cancel sit
            // side by side below the form.
            cellLeft.Controls.Add(buttonsTable);
            row.Cells.Add(cellLeft);





            row = new TableRow();
            buttonsTable.Rows.Add(row);
            cellLeft = new TableCell();
            row.Cells.Add(cellLeft);
            cellLeft.Controls.Add(bSave);

            cellLeft = new TableCell();
            row.Cells.Add(cellLeft);
            cellLeft.Controls.Add(bCancel);


        }// End Implementation


        /// <summary>
        /// Creates the settings list as a generic list on the root web, adds an optional text Value
        /// column, shows it in the default view, and seeds nine rows. OCR and LANGUAGE are not
        /// seeded; the form falls back to OCR checked and the first language, and the first save
        /// adds both rows.
        /// </summary>
        private SPList CreateList()
        {

            // Opened again by ID, the site runs under the elevated account. The context's site
            // keeps the user's token, who may not manage lists.
            SPSite theSite = new SPSite(SPContext.Current.Site.ID);
            // AllowUnsafeUpdates lets these writes run during a GET request, which is when
            // CreateChildControls can first reach this method.
            theSite.AllowUnsafeUpdates = true;
            SPWeb root = theSite.RootWeb;
            root.AllowUnsafeUpdates = true;
            SPListCollection lists = root.Lists;
            SPList li = null;
            Guid g;
            // Add returns the new list's Guid, which is then used to fetch the list object from
            // the root web.
            g = lists.Add(sConfigName, "Lorlevo Scanner Plug-in Settings", SPListTemplateType.GenericList);
            li = root.Lists[g];
            // Keeps the settings list out of the Quick Launch navigation.
            li.OnQuickLaunch = false;
            li.Update();


            // add a new column called "Value".
            li.Fields.Add("Value", SPFieldType.Text, false);
            li.Update();


            // refresh, otherwise the event view will not have the field visible

            li = root.Lists[g];
            SPView view = li.DefaultView;
            SPViewFieldCollection viewFields = view.ViewFields;

            // add the field to the view
            viewFields.Add("Value");
            view.Update();



            // AUTORESOLUTION gets no Value, which the form reads as empty text, the case the hint
            // describes as using the default scanner settings.
            SPListItem item = li.Items.Add(); //AUTORESOLUTION
            item["Title"] = "AUTORESOLUTION";
            item.Update();


            item = li.Items.Add(); //AUTONAME
            item["Title"] = "AUTONAME";
            item["Value"] = "FALSE";
            item.Update();

            item = li.Items.Add(); //MULTIPAGE
            item["Title"] = "MULTIPAGE";
            item["Value"] = "TRUE";
            item.Update();

            item = li.Items.Add(); //OVERWRITE
            item["Title"] = "OVERWRITE";
            item["Value"] = "TRUE";
            item.Update();

            item = li.Items.Add(); //SHOWPROPERTIES
            item["Title"] = "SHOWPROPERTIES";
            item["Value"] = "TRUE";
            item.Update();



            item = li.Items.Add(); //BLACKWHITE
            item["Title"] = "BLACKWHITE";
            item["Value"] = "FALSE";
            item.Update();


            item = li.Items.Add(); //FORMAT
            item["Title"] = "FORMAT";
            item["Value"] = "PDF";
            item.Update();




            item = li.Items.Add(); //SHOWSETTINGS PAGE
            item["Title"] = "SHOWSETTINGS";
            item["Value"] = "TRUE";
            item.Update();


            item = li.Items.Add(); //Select the Scanner from the list
            item["Title"] = "SCANSELECT";
            item["Value"] = "TRUE";
            item.Update();

            // The caller assigns this list to oList inside the elevated block.
            return li;
        }
    } //End-Class

}
