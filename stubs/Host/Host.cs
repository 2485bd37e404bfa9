// Stand-in for the host program that loads one plug-in per account: the contract it hands to a
// plug-in (IPlugin2, Account, FrmTemplate) and a menu window that loads LocantoAt.dll found beside
// it, shows the plug-in's form and calls its Start, Stop and ResetCount.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Module;

namespace Module
{
    public interface IPlugin2
    {
        string Name();
        Obsalin.Shared.FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }
}

namespace Obsalin.Shared
{
    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
    }

    // The window the host shows for a plug-in; it holds the plug-in's work form.
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form frmPlugin)
        {
            Text = account.Code;
            frmPlugin.TopLevel = false;
            frmPlugin.FormBorderStyle = FormBorderStyle.None;
            frmPlugin.Dock = DockStyle.Fill;
            Controls.Add(frmPlugin);
            frmPlugin.Show();
        }
    }

    public class FrmMenu : Form
    {
        [STAThread]
        static void Main()
        {
            var dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LocantoAt.dll");
            var type = Assembly.LoadFrom(dll).GetTypes().First(t => typeof(IPlugin2).IsAssignableFrom(t));
            var menu = new FrmMenu { Width = 1000, Height = 700 };
            var plugin = (IPlugin2)Activator.CreateInstance(type, new Account { Code = "demo", Id = "1" }, menu);
            menu.Text = plugin.Name();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            foreach (var (text, action) in new (string, Action)[] {
                ("Start", async () => await plugin.Start()), ("Stop", plugin.Stop), ("Reset count", plugin.ResetCount) })
            {
                var button = new Button { Text = text, AutoSize = true };
                button.Click += (s, e) => action();
                buttons.Controls.Add(button);
            }
            var form = plugin.PluginForm();
            form.TopLevel = false;
            form.Dock = DockStyle.Fill;
            menu.Controls.Add(form);
            menu.Controls.Add(buttons);
            form.Show();
            Application.Run(menu);
        }
    }
}
