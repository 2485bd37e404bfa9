/*
 * Wraps one account as a plugin for the host: the constructor builds the work form and a template
 * form, and the host's start, stop and counter-reset calls are passed on to the work form.
 */
using Microsoft.Web.WebView2.WinForms;
using Module;
using Obsalin;
using Obsalin.Shared;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mapster;

namespace Obsalin
{
    public class AppPlugin : IPlugin2
    {
        public readonly Account Account;

        public readonly FrmLocantoAt FrmPlugin;
        public readonly FrmTemplate FrmTemplate;

        public AppPlugin(Account account, dynamic frmMenu)
        {
            Account = account;
            FrmPlugin = new FrmLocantoAt(account, frmMenu);
            // FrmPlugin must exist first because FrmTemplate receives it.
            FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
        }
        public string Name()
        {
            // The name joins the account code and id around a separator decoded at call time.
            return Account.Code + Module1.SERT("迸", 210276305) + Account.Id;
        }
        public FrmTemplate PluginForm()
        {
            return FrmTemplate;
        }
        public void Stop()
        {
            // Stopping closes the work form rather than pausing it.
            FrmPlugin.Close();
        }
        public void ResetCount()
        {
            FrmPlugin.ResetCount();
        }

        public async Task Start()
        {
            // Exceptions from starting reach the host unchanged; nothing is awaited, so the task
            // completes synchronously.
            try
            {
                FrmPlugin.Start();
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
}
