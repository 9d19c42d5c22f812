using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using static WindowsFormsApp1.rdmnode;
using System.Runtime;

using Newtonsoft.Json;
using WindowsFormsApp1.Presenters;
using WindowsFormsApp1.Models;
using WindowsFormsApp1.Services;

namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {

        // ESTA Manufacturer support
        private static Dictionary<string, string> estaManufacturers = new Dictionary<string, string>();
        
        
        // esta_manufacturers.json file structure
        public class EstaManufacturer
        {
            public string EstaCode { get; set; }
            public string Name { get; set; }
        }

        public class EstaManufacturers
        {
            public List<EstaManufacturer> Manufacturers { get; set; }
        }

        public static int system_sleep_time = (int)40;
        public static List<ArtnetReply> rdmmasterlist = new List<ArtnetReply>();
        /// <summary>
        /// Range(10, 19) yields 10..28, so the list runs "1.0" to "2.8" in steps of 0.1; invariant
        /// culture keeps the dot separator on any locale.
        /// </summary>
        private static readonly string[] GammaDisplayOptions = Enumerable.Range(10, 19).Select(v => (v / 10.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)).ToArray();

        /// <summary>
        /// 0xFFFFCCCC is opaque ARGB light red; unchecked allows the uint literal to become a
        /// negative int. GridPresenter.RedColor repeats this value.
        /// </summary>
        public static Color redColor = System.Drawing.Color.FromArgb(unchecked((int)0xFFFFCCCC));
        public static int count = 230;

    }
}
