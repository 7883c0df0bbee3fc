/*
 * Builds the option lists for sixteen pin collections from three dot-separated status strings held
 * in ClassHelper. The constructor subscribes SetFunctionComboxdata to a static ClassHelper
 * delegate. On each invocation, the method splits the input, output and IO-link strings on the
 * calling thread, then starts a task that marshals onto the WPF dispatcher and appends entries.
 * Position i (0 to 7) of each string drives the pair Pin4i and Pin2i, and only an exact "1"
 * switches an option on. Inputs are added first, then output, then IO-link, which fixes the order
 * of items in every list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZaldeVia.Common;
using ZaldeVia.MVVM;

namespace ZaldeVia.Models
{
    #region 主站接口数据库数据
    [Serializable]
    public class MasStationPortinfomation : ViewModelBase
    {
        
        /// <summary>
        /// These are the options shared by all lists, each a text plus a code: normally open input
        /// 0, normally close input 1, output 2, IO-link 3. KeyValuePair is a struct, so each Add
        /// stores its own copy in the target list.
        /// </summary>
        private KeyValuePair<string, int> Output = new KeyValuePair<string, int>("Output", 2);

        private KeyValuePair<string, int> Iolink = new KeyValuePair<string, int>("IO-link", 3);

        private KeyValuePair<string, int> NoInput = new KeyValuePair<string, int>("Normally open input", 0);

        private KeyValuePair<string, int> NcInput = new KeyValuePair<string, int>("Normally close input", 1);

        /// <summary>
        /// Collections come in pairs that share one status position: Pin40 with Pin20, through
        /// Pin47 with Pin27. Each starts empty and is filled only by SetFunctionComboxdata. Within
        /// a pair, only the Pin4x list can receive the IO-link option.
        /// </summary>
        private  ObservableCollection<KeyValuePair<string,int>> _Pin40 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin40
        {
            get { return _Pin40; }
            // SetFunctionComboxdata reads the property each time it adds. Assigning a new
            // collection here therefore changes which instance later appends go to.
            set { SetProperty(ref _Pin40, value); }
        }

        private ObservableCollection<KeyValuePair<string, int>> _Pin20 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin20
        {
            get { return _Pin20; }
            set { SetProperty(ref _Pin20, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin41 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin41
        {
            get { return _Pin41; }
            set { SetProperty(ref _Pin41, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin21 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin21
        {
            get { return _Pin21; }
            set { SetProperty(ref _Pin21, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin42 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin42
        {
            get { return _Pin42; }
            set { SetProperty(ref _Pin42, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin22 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin22
        {
            get { return _Pin22; }
            set { SetProperty(ref _Pin22, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin43 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin43
        {
            get { return _Pin43; }
            set { SetProperty(ref _Pin43, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin23 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin23
        {
            get { return _Pin23; }
            set { SetProperty(ref _Pin23, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin44 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin44
        {
            get { return _Pin44; }
            set { SetProperty(ref _Pin44, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin24 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin24
        {
            get { return _Pin24; }
            set { SetProperty(ref _Pin24, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin45 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin45
        {
            get { return _Pin45; }
            set { SetProperty(ref _Pin45, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin25 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin25
        {
            get { return _Pin25; }
            set { SetProperty(ref _Pin25, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin46 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin46
        {
            get { return _Pin46; }
            set { SetProperty(ref _Pin46, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin26 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin26
        {
            get { return _Pin26; }
            set { SetProperty(ref _Pin26, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin47 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin47
        {
            get { return _Pin47; }
            set { SetProperty(ref _Pin47, value); }
        }
        private ObservableCollection<KeyValuePair<string, int>> _Pin27 = new ObservableCollection<KeyValuePair<string, int>>();
        public ObservableCollection<KeyValuePair<string, int>> Pin27
        {
            get { return _Pin27; }
            set { SetProperty(ref _Pin27, value); } 
        }
        public MasStationPortinfomation() {
            // The static delegate now holds a reference to this instance. Each invocation of the
            // delegate runs SetFunctionComboxdata on it.
            ClassHelper._SetFunctionComboxdata += SetFunctionComboxdata;
        }

        /// <summary>
        /// Appends options to the pin lists from the current ClassHelper strings. Nothing here
        /// clears the lists, so each further invocation adds its entries after the existing ones.
        /// Example: InputSatus "1.0", OutputSatus "0.1" and IoLinkSatus "1.1" give Pin40 = [open
        /// input, close input, IO-link] and Pin20 = [open input, close input]. They also give Pin41
        /// = [output, IO-link] and Pin21 = [output], and leave the other twelve lists unchanged.
        /// </summary>
        private void SetFunctionComboxdata()
        {
            // The strings are split here, on the calling thread, before the task starts, so the
            // arrays are fixed at call time. A null string throws at this point. Split on '.'
            // keeps empty pieces, so "1..1" gives ["1", "", "1"], and the empty middle position
            // adds nothing.
            string[] IolinkData = ClassHelper.IoLinkSatus.Split('.');
            string[] InputData = ClassHelper.InputSatus.Split('.');
            string[] OutputData = ClassHelper.OutputSatus.Split('.');

            // The caller returns without waiting for the lists to fill. The task only hands the
            // work on to the dispatcher.
            Task.Factory.StartNew(() =>
            {
                // Invoke runs the body on the application's dispatcher thread, where WPF allows
                // changes to collections that bound controls observe. The task's thread waits
                // until the body finishes.
                App.Current.Dispatcher.Invoke(() =>
                {

                    // Walks the input flags. Positions 0 to 7 each have a case, and any position
                    // from 8 on falls to default and is ignored. A string with fewer than eight
                    // pieces leaves the remaining pairs without input options.
                    for (int i = 0; i < InputData.Length; i++)
                    {
                        // The switch maps each position to its pair by hand: case 0 is Pin40/Pin20
                        // and case 7 is Pin47/Pin27. The same mapping is repeated in the two loops
                        // below.
                        switch (i)
                        {
                            case 0:
                                // Only the exact text "1" counts; "0", "", " 1" or any other text
                                // leave the pair as it is. Both input options go to both lists of
                                // the pair, open before close.
                                if (InputData[i].Equals("1"))
                                {
                                    Pin40.Add(NoInput);
                                    Pin40.Add(NcInput);
                                    Pin20.Add(NoInput);
                                    Pin20.Add(NcInput);
                                }
                                break;
                            case 1:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin41.Add(NoInput);
                                    Pin41.Add(NcInput);
                                    Pin21.Add(NoInput);
                                    Pin21.Add(NcInput);
                                }
                                break;
                            case 2:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin42.Add(NoInput);
                                    Pin42.Add(NcInput);
                                    Pin22.Add(NoInput);
                                    Pin22.Add(NcInput);
                                }
                                break;
                            case 3:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin43.Add(NoInput);
                                    Pin43.Add(NcInput);
                                    Pin23.Add(NoInput);
                                    Pin23.Add(NcInput);
                                }
                                break;
                            case 4:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin44.Add(NoInput);
                                    Pin44.Add(NcInput);
                                    Pin24.Add(NoInput);
                                    Pin24.Add(NcInput);
                                }
                                break;
                            case 5:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin45.Add(NoInput);
                                    Pin45.Add(NcInput);
                                    Pin25.Add(NoInput);
                                    Pin25.Add(NcInput);
                                }
                                break;
                            case 6:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin46.Add(NoInput);
                                    Pin46.Add(NcInput);
                                    Pin26.Add(NoInput);
                                    Pin26.Add(NcInput);
                                }
                                break;
                            case 7:
                                if (InputData[i].Equals("1"))
                                {
                                    Pin47.Add(NoInput);
                                    Pin47.Add(NcInput);
                                    Pin27.Add(NoInput);
                                    Pin27.Add(NcInput);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // Output flags run after all inputs, so in any list the output option lands
                    // after the two input options added in the same pass. Each "1" adds the output
                    // option to both lists of the pair.
                    for (int i = 0; i < OutputData.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin40.Add(Output);
                                    Pin20.Add(Output);
                                }
                                break;
                            case 1:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin41.Add(Output);
                                    Pin21.Add(Output);
                                }
                                break;
                            case 2:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin42.Add(Output);
                                    Pin22.Add(Output);
                                }
                                break;
                            case 3:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin43.Add(Output);
                                    Pin23.Add(Output);
                                }
                                break;
                            case 4:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin44.Add(Output);
                                    Pin24.Add(Output);
                                }
                                break;
                            case 5:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin45.Add(Output);
                                    Pin25.Add(Output);
                                }
                                break;
                            case 6:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin46.Add(Output);
                                    Pin26.Add(Output);
                                }
                                break;
                            case 7:
                                if (OutputData[i].Equals("1"))
                                {
                                    Pin47.Add(Output);
                                    Pin27.Add(Output);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    // IO-link flags run last and add only to the Pin4x list of each pair. Pin20 to
                    // Pin27 therefore never hold the code-3 option, and in Pin40 to Pin47 it
                    // always comes after the other options of the same pass.
                    for (int i = 0; i < IolinkData.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin40.Add(Iolink);
                                }
                                break;
                            case 1:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin41.Add(Iolink);
                                }
                                break;
                            case 2:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin42.Add(Iolink);
                                }
                                break;
                            case 3:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin43.Add(Iolink);
                                }
                                break;
                            case 4:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin44.Add(Iolink);
                                }
                                break;
                            case 5:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin45.Add(Iolink);
                                }
                                break;
                            case 6:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin46.Add(Iolink);
                                }
                                break;
                            case 7:
                                if (IolinkData[i].Equals("1"))
                                {
                                    Pin47.Add(Iolink);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                });
            });
        }
        
    }
    #endregion
}
