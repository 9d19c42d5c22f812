/*
 * Maps ESTA manufacturer codes to names, loaded from esta_manufacturers.json in the startup
 * folder, and looks up a name from the manufacturer part of a UID string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using WindowsFormsApp1.Models;

namespace WindowsFormsApp1.Services
{
    public class EstaManufacturerService
    {
        private readonly Dictionary<string, string> codeToName = new Dictionary<string, string>();

        public void LoadFromJson(string appStartupPath)
        {
            try
            {
                string jsonFilePath = Path.Combine(appStartupPath, "esta_manufacturers.json");
                // A missing file returns before Clear, so any earlier table stays. A parse
                // exception also skips Clear.
                if (!File.Exists(jsonFilePath)) return;

                string jsonContent = File.ReadAllText(jsonFilePath);
                var data = JsonConvert.DeserializeObject<EstaManufacturers>(jsonContent);
                codeToName.Clear();
                if (data?.Manufacturers == null) return;
                foreach (var m in data.Manufacturers)
                {
                    // Codes are normalised, so "0x1a2b" is stored as "1A2B". If a code appears
                    // twice, the last name read wins.
                    var code = m?.EstaCode?.Replace("0x", "").ToUpper();
                    if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(m?.Name))
                    {
                        codeToName[code] = m.Name;
                    }
                }
            }
            catch
            {
            }
        }

        public string GetManufacturerNameByUniqueId(string uniqueId)
        {
            try
            {
                if (string.IsNullOrEmpty(uniqueId)) return "Unknown Manufacturer";
                var parts = uniqueId.Split(':');
                if (parts.Length >= 1)
                {
                    // Takes the text before the first colon, so "1A2B:00000005" gives "1A2B", and
                    // upper-cases it to match the stored keys.
                    var code = parts[0].ToUpper();
                    if (codeToName.ContainsKey(code)) return codeToName[code];
                }
                return "Unknown Manufacturer";
            }
            catch
            {
                return "Unknown Manufacturer";
            }
        }
    }
}
