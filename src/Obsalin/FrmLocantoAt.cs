/*
 * The work form of one account: the search inputs, the Options dialog, the grid of collected leads,
 * the run's log and counts. Start collects leads from the site's list and ad pages without blocking
 * the host; closing the form ends a run.
 */
#nullable disable
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obsalin.LocantoAt;
using Obsalin.Shared;

namespace Obsalin
{
    public class FrmLocantoAt : Form
    {
        /// <summary>
        /// One client is shared by every form in the process, so parallel runs share its connection
        /// pool and its default timeout.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Every Next call passes max + 1 because the upper bound of Random.Next is exclusive,
        /// which makes each configured maximum inclusive.
        /// </summary>
        private static readonly Random Rnd = new Random();

        public readonly AppSession Session;
        public readonly TextBox Keyword = new TextBox { Name = "Keyword" };
        public readonly TextBox Category = new TextBox { Name = "Category" };
        /// <summary>
        /// Setting Value outside 0 to 100000 throws ArgumentOutOfRangeException, which applies to
        /// the TargetLimit copied in at construction.
        /// </summary>
        public readonly NumericUpDown Target = new NumericUpDown { Name = "Target", Maximum = 100000 };
        public readonly Label Counts = new Label { Name = "Counts", AutoSize = true };
        /// <summary>
        /// Results is a plain List, which raises no change events, so AddLog calls ResetBindings
        /// after every step to refresh the grid.
        /// </summary>
        private readonly BindingSource Leads = new BindingSource();
        private readonly ListBox LogList = new ListBox { Name = "LogList", Dock = DockStyle.Bottom, Height = 150 };

        public FrmLocantoAt(Account account, dynamic frmMenu)
        {
            Session = new AppSession(account.Code, account.Id, new AppSettings());
            Text = account.Code;
            Target.Value = Session.TargetLimit;
            var options = new Button { Name = "BtnOptions", Text = CT.Current.Options };
            options.Click += (s, e) => new FrmLocantoAtSetting(Session).ShowDialog(this);
            var inputs = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            inputs.Controls.AddRange(new Control[] { new Label { Text = "Keyword", AutoSize = true }, Keyword,
                new Label { Text = "Category", AutoSize = true }, Category,
                new Label { Text = "Target", AutoSize = true }, Target, options, Counts });
            Leads.DataSource = Session.Results;
            var grid = new DataGridView { Name = "Grid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, DataSource = Leads };
            // The grid is added first so that docking lays out the Top and Bottom controls first
            // and the grid fills the space that remains.
            Controls.AddRange(new Control[] { grid, LogList, inputs });
            ShowCounts();
        }

        public async Task Start()
        {
            // A second Start during a run returns at once. The inputs are copied at start, so
            // edits made during a run take effect on the next run.
            if (Session.IsProcessing) return;
            Session.IsProcessing = true;
            Session.SearchKeyword = Keyword.Text;
            Session.Category = Category.Text;
            Session.TargetLimit = (int)Target.Value;
            // Page restarts at 1, but the counts carry over. Because the loop compares the
            // cumulative JmlInsert with TargetLimit, the target counts inserts made since the last
            // ResetCount.
            Session.Page = 1;
            try
            {
                await Run(Session.Cfg);
            }
            catch (Exception ex)
            {
                // Errors end the run and are logged only while the form is alive, because closing
                // the form disposes the log list.
                if (!IsDisposed) AddLog("Error: " + ex.Message);
            }
            Session.IsProcessing = false;
        }

        private async Task Run(AppSettings cfg)
        {
            // The site address is read again on every run, so changing the environment variable
            // redirects the next run.
            var site = Environment.GetEnvironmentVariable("LOCANTO_URL") ?? "https://www.locanto.at";
            // For example, "nothing,\r\nAudi-A4" yields "nothing" and "Audi-A4". Entries are
            // trimmed only when they are matched.
            var blocked = (cfg.FilterUrls ?? "").Split(new[] { ',', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Entries are split only on commas and are not trimmed, so " 1" would never match a
            // number that starts with a digit.
            var initials = (cfg.FilterPhoneInitial ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            while (Session.JmlInsert < Session.TargetLimit)
            {
                // Every page waits for the list interval, and pages after the first also wait for
                // the next-page interval. For example, a minimum of 2 and a maximum of 5 gives a
                // pause of 2000 to 5000 ms. A minimum above the maximum plus one makes Next throw.
                if (Session.Page > 1) await Task.Delay(Rnd.Next(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax + 1) * 1000);
                await Task.Delay(Rnd.Next(cfg.IntervalListMin, cfg.IntervalListMax + 1) * 1000);
                var url = $"{site}/q/{Session.Page}/?query={Uri.EscapeDataString(Session.SearchKeyword)}&category={Uri.EscapeDataString(Session.Category)}";
                // After every await the form may already be closed, so the run returns early
                // without logging.
                if (IsDisposed) return;
                AddLog("Page " + Session.Page);
                var list = await Http.GetStringAsync(url);
                // Group 2 holds the digits after "/ID_" and becomes the Id. Group 1 is resolved
                // against the page URL, so "/x/ID_1001/a.html" becomes an absolute link on the
                // same host.
                var targets = Regex.Matches(list, "href=\"([^\"]*/ID_(\\d+)/[^\"]*)\"").Cast<Match>()
                    .Select(m => new LeadTarget { Id = m.Groups[2].Value, Url = new Uri(new Uri(url), m.Groups[1].Value).ToString() }).ToList();
                // An empty page ends the run even when the target has not been reached.
                if (targets.Count == 0) break;
                Session.Targets.AddRange(targets);
                foreach (var target in targets)
                {
                    if (IsDisposed) return;
                    // The test is a plain substring test on the full link.
                    if (blocked.Any(b => target.Url.Contains(b.Trim())))
                    {
                        Session.JmlIgnored++;
                        AddLog("Ignored " + target.Url);
                        continue;
                    }
                    await Task.Delay(Rnd.Next(cfg.IntervalDetailMin, cfg.IntervalDetailMax + 1) * 1000);
                    if (IsDisposed) return;
                    var ad = await Http.GetStringAsync(target.Url);
                    // The text between href="tel: and the next quote keeps only digits and '+'.
                    // For example, "+43 664 123 4567" becomes "+436641234567".
                    var phone = Regex.Replace(StringHelper.GetBetween(ad, "href=\"tel:", "\""), "[^0-9+]", "");
                    // Exactly one prefix is stripped, with +43 and 0043 tried before 0. For
                    // example, "015046789" becomes "15046789" and "+436641234567" becomes
                    // "6641234567".
                    var national = Regex.Replace(phone, @"^(\+43|0043|0)", "");
                    // An ad with no number is dropped only when IsSaveOnlyHasPhone is set. An ad
                    // with a number is dropped when initials are given and none of them begins the
                    // national part. For example, initials 7 and 6 keep 664… and drop 150….
                    if (national == "" ? cfg.IsSaveOnlyHasPhone : initials.Length > 0 && !initials.Any(national.StartsWith))
                    {
                        Session.JmlIgnored++;
                        AddLog("Ignored " + target.Url);
                        continue;
                    }
                    var lead = new Lead { Id = target.Id, Url = target.Url, Name = StringHelper.GetBetween(ad, "<h1>", "</h1>").Trim(),
                        Phone = national == "" ? "" : cfg.PhoneFormat + national };
                    // A known Id replaces its lead in place and keeps its row position. An update
                    // does not count toward the target.
                    if (Session.ListIds.Contains(lead.Id))
                    {
                        // ListIds and Results are always added to together, so FindIndex finds the
                        // known Id.
                        Session.Results[Session.Results.FindIndex(l => l.Id == lead.Id)] = lead;
                        Session.JmlUpdate++;
                        AddLog("Updated " + lead.Name);
                    }
                    else
                    {
                        Session.Results.Add(lead);
                        Session.ListIds.Add(lead.Id);
                        Session.JmlInsert++;
                        AddLog("Inserted " + lead.Name);
                        // This exits only the inner loop, so Page still advances and the while
                        // condition then ends the run.
                        if (Session.JmlInsert >= Session.TargetLimit) break;
                    }
                }
                Session.Page++;
            }
            // The "Done" message is reached only when the run ends normally through the loop
            // condition or an empty page.
            if (!IsDisposed) AddLog("Done");
        }

        private void AddLog(string message)
        {
            var log = new Log { Message = message };
            Session.Logs.Add(log);
            Session.LastProcess = message;
            // The list box shows the newest message first, while Session.Logs keeps messages in
            // order of arrival.
            LogList.Items.Insert(0, log);
            Leads.ResetBindings(false);
            ShowCounts();
        }

        /// <summary>
        /// Results and ListIds are kept, so ads seen earlier count as updates rather than inserts
        /// on the next run.
        /// </summary>
        public void ResetCount()
        {
            Session.JmlInsert = 0;
            Session.JmlUpdate = 0;
            Session.JmlIgnored = 0;
            ShowCounts();
        }

        private void ShowCounts()
        {
            Counts.Text = $"Insert: {Session.JmlInsert}  Update: {Session.JmlUpdate}  Ignored: {Session.JmlIgnored}";
        }
    }
}
