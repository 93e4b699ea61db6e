using System.Windows.Forms;

namespace IOLModuleConfigurator
{
    /// <summary>
    /// The COM-connection control whose one instance every configuration panel is handed.
    /// </summary>
    public class UserCtrl_ConnectCom : UserControl
    {
    }
}
