/*
 * Lets the user pick a single jpg or png image, by dialog or drag and drop, and then turns the
 * text boxes and check boxes into a ProductPicture published through the ProductData dependency
 * property. Suffixjudgment is the shared path for both inputs: it accepts or rejects the file,
 * stores it in FilePath and reveals the fields for the current IsSlave mode. btnAdd_PointerDown
 * validates those fields, resets the form and builds the record. In master mode (IsSlave 0) the
 * record draws on MasCheckInfomations, which GetMasCheckData keeps current from the static
 * PortSetControl._SendMasCheckList event subscribed in the constructor.
 */
using ZaldeVia.Common;
using ZaldeVia.Models;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// PictureAdd.xaml 的交互逻辑
    /// </summary>
    public partial class PictureAdd : UserControl
    {
        /// <summary>
        /// Its change callback, TagChange, resets the picture area whenever the value becomes an
        /// empty string.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty =
DependencyProperty.Register(
  "FilePath",            //属性名称
  typeof(string),        //属性参数类型
  typeof(PictureAdd),      //自定义属性类型
   new PropertyMetadata(new PropertyChangedCallback(TagChange)));
        /// <summary>
        /// Within this control it is written only by btnAdd_PointerDown, with a new ProductPicture
        /// on each successful add, so bindings on it see every submitted record.
        /// </summary>
        public static readonly DependencyProperty ProductDataProperty =
DependencyProperty.Register(
  "ProductData",            //属性名称
  typeof(ProductPicture),        //属性参数类型
  typeof(PictureAdd));      //自定义属性类型
        /// <summary>
        /// Defaults to 1, so a new control starts in slave mode until CheckBox_Click or a binding
        /// changes it.
        /// </summary>
        public static readonly DependencyProperty IsSlaveProperty =
DependencyProperty.Register(
  "IsSlave",            //属性名称
  typeof(int),        //属性参数类型
  typeof(PictureAdd),//自定义属性类型
  new PropertyMetadata(1));
        public PictureAdd()
        {
            InitializeComponent();
            // PortSetControl raises this static event with master port data, and the handler keeps
            // this control's copy current for master-mode adds.
            PortSetControl._SendMasCheckList += GetMasCheckData;
        }
        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }
        public ProductPicture ProductData
        {
            get { return (ProductPicture)GetValue(ProductDataProperty); }
            set { SetValue(ProductDataProperty, value); }
        }
        /// <summary>
        /// 1从站，0主站
        /// </summary>
        public int IsSlave
        {
            get { return (int)GetValue(IsSlaveProperty); }
            set { SetValue(IsSlaveProperty, value); }
        }
        /// <summary>
        /// Holds the latest master port entries; btnAdd_PointerDown reads them in master mode and
        /// orders them by Port.
        /// </summary>
        private List<MasCheckInfomation> MasCheckInfomations = new List<MasCheckInfomation>();

        private void GetMasCheckData(List<MasCheckInfomation> masCheckInfomations)
        {
            // The list is changed on the calling (UI) thread, where btnAdd_PointerDown reads it too.
            for (int i1 = 0; i1 < MasCheckInfomations.Count; i1++)
            {
                // Each stored entry is compared with every incoming entry by Port. Example: stored
                // ports {0,1} and incoming {1,2} leave {0} after this loop, and the two appends
                // below give {0,1,2}.
                for (int i2 = 0; i2 < masCheckInfomations.Count; i2++)
                {
                    if (MasCheckInfomations[i1].Port.Equals(masCheckInfomations[i2].Port))
                    {
                        // Removing shifts later entries down one slot, so i1-- makes the outer
                        // loop revisit the same index, and break stops scanning the incoming list
                        // for the entry just removed.
                        MasCheckInfomations.Remove(MasCheckInfomations[i1]);
                        i1--;
                        break;
                    }
                }
            }

            // Expects at least two incoming entries; with fewer, indexing throws.
            MasCheckInfomations.Add(masCheckInfomations[0]);
            MasCheckInfomations.Add(masCheckInfomations[1]);
        }
        /// <summary>
        /// WPF calls this only when FilePath changes value, and only an empty string triggers the
        /// reset; null does not, because "".Equals(null) is false. Suffixjudgment sets FilePath to
        /// empty on a rejected file, which also lands here.
        /// </summary>
        private static void TagChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ("".Equals(e.NewValue))
            {
                PictureAdd i = d as PictureAdd;
                if (i != null)
                {
                    i.imgAdd.Tag = "0";
                    i.Tip.Visibility = Visibility.Visible;
                    i.FileName.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 图片上传图标点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgAdd_PointerDown(object sender, EventArgs e)
        {
            // Only one file may be chosen and the filter lists jpg and png files; if the dialog is
            // cancelled FileName stays empty, which Suffixjudgment reports as no file selected.
            var openFileDialog = new OpenFileDialog
            {
                Multiselect = false,
                Filter = "jpg,png(*.jpg,*.png)|*.jpg;*.png"
            };
            openFileDialog.ShowDialog();
            //（jpg，png）
            Suffixjudgment(openFileDialog.FileName);
        }
        /// <summary>
        /// 图片拖拽执行事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GriDrag_DragEnter(object sender, DragEventArgs e)
        {
            // The Link cursor is shown only for file drops; any other dragged data gets None.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effects = DragDropEffects.Link;
            else
                e.Effects = DragDropEffects.None;
        }
        /// <summary>
        /// 图片拖拽鼠标抬起事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GriDrag_Drop(object sender, DragEventArgs e)
        {
            // Only the first dropped path is checked, even when several files are dropped.
            var data = e.Data.GetData(DataFormats.FileDrop) as Array;
            var first = data.GetValue(0).ToString();
            //获取文件后缀 （jpg，png）
            Suffixjudgment(first);
        }
        /// <summary>
        /// 图片后缀判断
        /// </summary>
        /// <param name="fileName"></param>
        private void Suffixjudgment(string fileName)
        {
            // Lower-casing lets .PNG or .Jpg pass the checks below. GetExtension gives an empty
            // string for a path without an extension, including an empty path.
            var suffix = System.IO.Path.GetExtension(fileName).ToLower();
            // A non-empty, unsupported extension clears the stored path and flags; the empty case
            // is tested next so that it keeps the current selection.
            if (suffix != ".png" && suffix != ".jpg" && !string.IsNullOrEmpty(suffix))
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Uploadinginthisformatisnotsupported"].ToString(), true, 2300);
                imgAdd.Tag = "0";
                btnAdd.Tag = "0";
                FilePath = string.Empty;
                FileName.Visibility = Visibility.Hidden;
                Tip.Visibility = Visibility.Visible;
                return;
            }
            // Reached for a cancelled dialog or a file with no extension: only a message is shown
            // and the earlier state is left as it was.
            if (string.IsNullOrEmpty(suffix))
            {
                MessageBox.Show(ClassHelper.resourceDictionary["No files selected"].ToString(), true, 2300);

                return;
            }
            FilePath = fileName;
            // imgAdd.Tag records the image type: "1" for png, "2" for jpg and "0" once cleared;
            // the empty-string branch is not reached here because only those two suffixes get this
            // far.
            imgAdd.Tag = suffix == ".png" ? "1" : suffix == ".jpg" ? "2" : "";
            btnAdd.Tag = "1";
            TBoxPn.Tag = "1";
            Tbln.Tag = "1";
            // Slave mode reveals the port-number fields and its check boxes, while master mode
            // reveals only the MastStation panel.
            if (IsSlave.Equals(1))
            {
                TBoxPpn.Tag = "1";
                Tblpn.Tag = "1";
                StaCheck.Visibility = Visibility.Visible;
                StaCheckSen.Visibility = Visibility.Visible;
            }
            else
            {
                MastStation.Visibility = Visibility.Visible;
            }
            FileName.Text = System.IO.Path.GetFileNameWithoutExtension(FilePath);
            FileName.Visibility = Visibility.Visible;
            Tip.Visibility = Visibility.Hidden;

        }
        /// <summary>
        /// IOIDD上传按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_PointerDown(object sender, RoutedEventArgs e)
        {
            if (IsSlave.Equals(1))
            {
                // Slave mode needs both the product number and a whole-number port count; master
                // mode needs only the product number.
                if (string.IsNullOrEmpty(TBoxPn.Text) || !int.TryParse(TBoxPpn.Text, out _))
                {
                    MessageBox.Show(ClassHelper.resourceDictionary["Incomplete data"].ToString(), true, 2300);
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(TBoxPn.Text))
                {
                    MessageBox.Show(ClassHelper.resourceDictionary["Incomplete data"].ToString(), true, 2300);
                    return;
                }
            }
            // The form is reset only after validation passes, so invalid input leaves the form as
            // it was for correction.
            btnAdd.Tag = "0";
            imgAdd.Tag = "0";
            TBoxPn.Tag = "0";
            TBoxPpn.Tag = "0";
            Tbln.Tag = "0";
            Tblpn.Tag = "0";
            StaCheck.Visibility = Visibility.Hidden;
            StaCheckSen.Visibility = Visibility.Hidden;
            FileName.Visibility = Visibility.Hidden;
            MastStation.Visibility = Visibility.Hidden;
            Tip.Visibility = Visibility.Visible;

            // int.Parse cannot fail here because the same text passed int.TryParse above; each
            // check box becomes 1 when checked and 0 otherwise.
            if (IsSlave.Equals(1))
            {
                //从站
                ProductData = new ProductPicture
                {
                    ProductNumber = TBoxPn.Text,
                    ProductPortNumber = int.Parse(TBoxPpn.Text),
                    expand = CBexpand.IsChecked.Value ? 1 : 0,
                    Configurable = CBConfigurable.IsChecked.Value ? 1 : 0,
                    Exportable = CBExportable.IsChecked.Value ? 1 : 0,
                    NonePinTwo = CBNoPin2.IsChecked.Value ? 1 : 0
                };
            }
            else
            {
                //主站
                string ioLink = string.Empty;
                string input = string.Empty;
                string output = string.Empty;
                // Joins the stored entries in order of Port, from 0 up to Count - 1, with a dot
                // after each value. Example: an entry with Port 1 and IoLink a plus one with Port
                // 0 and IoLink b give ioLink "b.a."; an entry whose Port equals none of those
                // indices is left out.
                for (int i1 = 0; i1 < MasCheckInfomations.Count; i1++)
                {
                    for (int i2 = 0; i2 < MasCheckInfomations.Count; i2++)
                    {
                        if (MasCheckInfomations[i2].Port.Equals(i1))
                        {
                            ioLink += MasCheckInfomations[i2].IoLink.ToString() + ".";
                            input += MasCheckInfomations[i2].Input.ToString() + ".";
                            output += MasCheckInfomations[i2].OutPut.ToString() + ".";
                        }
                    }
                }
                ProductData = new ProductPicture
                {
                    ProductNumber = TBoxPn.Text,
                    IoLink = ioLink,
                    Input = input,
                    output = output
                };
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Flips between slave (1) and master (0); any value other than 1 becomes 1.
            IsSlave = (IsSlave.Equals(1)) ? 0 : 1;
        }

        private void IODD_Click(object sender, RoutedEventArgs e)
        {

            System.Xml.Linq.XDocument.Load("D:\\WorkSpace\\IODD\\IODD-StandardDefinitions1.1.xml");
        }
    }
}
