using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace VersionInfoApp
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            Version version = assemblyName.Version;

            // コンソールに出力
            Console.WriteLine("アセンブリ名: " + assemblyName.Name);
            Console.WriteLine("バージョン: " + version.ToString());
            textVersion.Text = version.ToString();

            // アセンブリのカスタム属性を取得
            object[] attributes = assembly.GetCustomAttributes(false);

            // Any attribute the assembly lacks leaves its text block at the empty text set in
            // markup. The product attribute is only logged.
            foreach (object attr in attributes)
            {
                if (attr is AssemblyTitleAttribute titleAttr)
                {
                    Console.WriteLine("タイトル: " + titleAttr.Title);
                    // The heading shows the assembly name, not the title, and it is set only when
                    // a title attribute exists.
                    textAppName.Text = assemblyName.Name;
                }
                if (attr is AssemblyDescriptionAttribute descAttr)
                {
                    textDescription.Text = descAttr.Description;
                }
                if (attr is AssemblyCompanyAttribute companyAttr)
                {
                    textCompanyName.Text = companyAttr.Company;
                }
                if (attr is AssemblyProductAttribute productAttr)
                {
                    Console.WriteLine("製品: " + productAttr.Product);
                }
                if (attr is AssemblyCopyrightAttribute copyrightAttr)
                {
                    textAuthor.Text = copyrightAttr.Copyright;
                }
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
