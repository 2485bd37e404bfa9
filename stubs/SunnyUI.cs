// Stand-in for the SunnyUI control library: the Sunny.UI types the settings dialog uses, as plain
// subclasses of the matching Windows Forms controls.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIEditForm : Form { }
    public class UITabControl : TabControl { }
    public class UITextBox : TextBox { }
    public class UILabel : Label { }
    public class UISymbolButton : Button { }
    public class UICheckBox : CheckBox { }
    public class UIComboBox : ComboBox { }
}
