using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmLocantoAtSetting
    {
        private void InitializeComponent()
        {
            Tab1 = Put(new UITabControl { Dock = DockStyle.Fill }, nameof(Tab1), this, 0, 0, 0);
            TabOptions = Put(new TabPage(), nameof(TabOptions), Tab1, 0, 0, 0);
            TabFilters = Put(new TabPage(), nameof(TabFilters), Tab1, 0, 0, 0);

            LblLogin = Put(new UILabel(), nameof(LblLogin), TabOptions, 10, 10, 300);
            LblUsername = Put(new UILabel(), nameof(LblUsername), TabOptions, 10, 40, 120);
            Username = Put(new UITextBox(), nameof(Username), TabOptions, 140, 40, 200);
            LblPassword = Put(new UILabel(), nameof(LblPassword), TabOptions, 10, 70, 120);
            Password = Put(new UITextBox { PasswordChar = '*' }, nameof(Password), TabOptions, 140, 70, 200);
            LblOptions = Put(new UILabel(), nameof(LblOptions), TabOptions, 10, 110, 300);
            IsSaveOnlyHasPhone = Put(new UICheckBox(), nameof(IsSaveOnlyHasPhone), TabOptions, 10, 140, 330);
            LblInterval = Put(new UILabel(), nameof(LblInterval), TabOptions, 10, 180, 300);
            LblIntervalList = Put(new UILabel(), nameof(LblIntervalList), TabOptions, 10, 210, 120);
            IntervalListMin = Put(new UITextBox(), nameof(IntervalListMin), TabOptions, 140, 210, 50);
            LblIntervalListTo = Put(new UILabel { Text = "-" }, nameof(LblIntervalListTo), TabOptions, 195, 210, 15);
            IntervalListMax = Put(new UITextBox(), nameof(IntervalListMax), TabOptions, 215, 210, 50);
            LblSecond1 = Put(new UILabel(), nameof(LblSecond1), TabOptions, 270, 210, 80);
            LblIntervalNextPage = Put(new UILabel(), nameof(LblIntervalNextPage), TabOptions, 10, 240, 120);
            IntervalNextPageMin = Put(new UITextBox(), nameof(IntervalNextPageMin), TabOptions, 140, 240, 50);
            LblIntervalNextPageTo = Put(new UILabel { Text = "-" }, nameof(LblIntervalNextPageTo), TabOptions, 195, 240, 15);
            IntervalNextPageMax = Put(new UITextBox(), nameof(IntervalNextPageMax), TabOptions, 215, 240, 50);
            LblSecond2 = Put(new UILabel(), nameof(LblSecond2), TabOptions, 270, 240, 80);
            LblIntervalDetail = Put(new UILabel(), nameof(LblIntervalDetail), TabOptions, 10, 270, 120);
            IntervalDetailMin = Put(new UITextBox(), nameof(IntervalDetailMin), TabOptions, 140, 270, 50);
            LblIntervalDetailTo = Put(new UILabel { Text = "-" }, nameof(LblIntervalDetailTo), TabOptions, 195, 270, 15);
            IntervalDetailMax = Put(new UITextBox(), nameof(IntervalDetailMax), TabOptions, 215, 270, 50);
            LblSecond3 = Put(new UILabel(), nameof(LblSecond3), TabOptions, 270, 270, 80);
            BtnReset = Put(new UISymbolButton(), nameof(BtnReset), TabOptions, 10, 310, 150);

            LblPhoneFormat = Put(new UILabel { Text = "Phone format" }, nameof(LblPhoneFormat), TabFilters, 10, 10, 120);
            PhoneFormat = Put(new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, nameof(PhoneFormat), TabFilters, 140, 10, 100);
            PhoneFormat.Items.AddRange(new object[] { "+43", "0" });
            LblFilterPhoneInitial = Put(new UILabel { Text = "Phone initial" }, nameof(LblFilterPhoneInitial), TabFilters, 10, 40, 120);
            FilterPhoneInitial = Put(new UITextBox(), nameof(FilterPhoneInitial), TabFilters, 140, 40, 200);
            FilterPhoneInitialInfo = Put(new UILabel(), nameof(FilterPhoneInitialInfo), TabFilters, 140, 70, 300);
            LblFilterUrls = Put(new UILabel(), nameof(LblFilterUrls), TabFilters, 10, 110, 330);
            FilterUrls = Put(new UITextBox { Multiline = true, Height = 150 }, nameof(FilterUrls), TabFilters, 10, 140, 420);

            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            Load += FrmLocantoAtSetting_Load;
            BtnReset.Click += BtnReset_Click;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            Name = nameof(FrmLocantoAtSetting);
            ClientSize = new Size(470, 400);
        }

        private static T Put<T>(T control, string name, Control parent, int x, int y, int width) where T : Control
        {
            control.Name = name;
            control.Location = new Point(x, y);
            if (width > 0) control.Width = width;
            parent.Controls.Add(control);
            return control;
        }
    }
}
