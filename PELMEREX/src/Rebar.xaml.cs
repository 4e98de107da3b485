using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PELMEREX.Data;
using Newtonsoft.Json;

namespace PELMEREX
{
    /// <summary>
    /// Rebar type dialog: shows the catalogue's types and the user's own ones, lets the user add,
    /// change and remove the own ones, which are kept in rebar.config (one JSON RebarView a line,
    /// read back by MainWindow.PopulateRebarTypeList), and returns the chosen type in
    /// selectedRebar (null when the dialog is left without a choice).
    /// </summary>
    public partial class Rebar : Window
    {
        public RebarView selectedRebar;

        private List<RebarView> rebarList = new List<RebarView>();
        // The saved configuration folder, where the window keeps its settings too.
        private string filepath;

        public Rebar(MainWindow pform, List<RebarType> rebarTypes)
        {
            InitializeComponent();
            this.Owner = pform;
            filepath = pform.settingsPath;

            foreach (RebarType rt in rebarTypes)
            {
                rebarList.Add(new RebarView(rt.ID, rt.Name, (double)rt.Fyk, (double)rt.Ftk, (double)rt.Euk, true));
            }
            if (File.Exists(filepath + "rebar.config"))
            {
                foreach (string jsonString in File.ReadAllLines(filepath + "rebar.config"))
                {
                    rebarList.Add(JsonConvert.DeserializeObject<RebarView>(jsonString));
                }
            }
            lstRebar.ItemsSource = rebarList;
        }

        private void lstRebar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RebarView rb = lstRebar.SelectedItem as RebarView;
            if (rb != null)
            {
                txtName.Text = rb.rebarName;
                txtFyk.Text = rb.rebarFyk.ToString();
                txtFtk.Text = rb.rebarFtk.ToString();
                txtEuk.Text = rb.rebarEuk.ToString();
            }
            // Only the user's own types can be changed or removed.
            btnChange.IsEnabled = rb != null && !rb.db;
            btnRemove.IsEnabled = rb != null && !rb.db;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            RebarView rb = ReadInputs(rebarList.Count > 0 ? rebarList.Max(x => x.id) + 1 : 1);
            if (rb != null)
            {
                rebarList.Add(rb);
                SaveUserRebars(rb);
            }
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            RebarView old = (RebarView)lstRebar.SelectedItem;
            RebarView rb = ReadInputs(old.id);
            if (rb != null)
            {
                rebarList[rebarList.IndexOf(old)] = rb;
                SaveUserRebars(rb);
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            rebarList.Remove((RebarView)lstRebar.SelectedItem);
            SaveUserRebars(null);
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            selectedRebar = lstRebar.SelectedItem as RebarView;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            selectedRebar = null;
            this.Close();
        }

        /// <summary>
        /// A user type with the given id from the input boxes, or null (with a message) when the
        /// name is empty or a value is not a number.
        /// </summary>
        private RebarView ReadInputs(int id)
        {
            double fyk, ftk, euk;
            if (txtName.Text.Trim().Length == 0 || !double.TryParse(txtFyk.Text, out fyk) || !double.TryParse(txtFtk.Text, out ftk) || !double.TryParse(txtEuk.Text, out euk))
            {
                MessageBox.Show("Enter a name and numbers for fyk, ftk and euk.", this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }
            return new RebarView(id, txtName.Text.Trim(), fyk, ftk, euk, false);
        }

        /// <summary>
        /// Writes the user's types to rebar.config and shows the list again with rb selected.
        /// </summary>
        private void SaveUserRebars(RebarView rb)
        {
            Directory.CreateDirectory(filepath);
            File.WriteAllLines(filepath + "rebar.config", rebarList.Where(x => !x.db).Select(x => JsonConvert.SerializeObject(x)));
            lstRebar.Items.Refresh();
            lstRebar.SelectedItem = rb;
        }
    }
}
