/*
 * Supplies the terminal's platform services to XPApp. Localizer reads texts and numbers from the
 * assembly's Strings resources, and BusyIndicator writes the loading text to the given writer.
 * TombStoner suspends and resumes the screen that Screens shows, using one JSON file that holds
 * the view model's full type name and whatever its SaveState method returned. On resume that name
 * is resolved in the assembly of App, and the view model is created with its parameterless
 * constructor. The saved state is then passed to ReloadState, converted to that method's first
 * parameter type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Cirrious.MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using VallaNia.TennisTicker.Core;
using VallaNia.XPlatform;

namespace VallaNia.TennisTicker.Terminal
{
    /// <summary>
    /// The texts of Strings.resx. XPApp asks for its message strings as ("", fallback).
    /// </summary>
    public class Localizer : IXPLocalizer
    {
        /// <summary>
        /// One manager serves the whole process; it looks up names in the resources embedded in
        /// this assembly for the current UI culture.
        /// </summary>
        private static readonly ResourceManager strings = new ResourceManager("VallaNia.TennisTicker.Terminal.Strings", typeof(Localizer).Assembly);

        public string GetLocalizedString(string resname, string fallbackValue)
        {
            // A name missing from the resources gives null, so the fallback is returned instead.
            return strings.GetString(resname) ?? fallbackValue;
        }

        public string GetLocalizedString(string resname)
        {
            // The name is its own fallback, so an unknown name comes back unchanged, and the
            // numeric readers below then throw unless that name is itself a number.
            return GetLocalizedString(resname, resname);
        }

        public int GetLocalizedInt(string resname)
        {
            // Invariant culture makes a value such as "1.5" or "10" parse the same on every
            // machine; text that is not a number throws FormatException.
            return int.Parse(GetLocalizedString(resname), CultureInfo.InvariantCulture);
        }

        public double GetLocalizedDouble(string resname)
        {
            return double.Parse(GetLocalizedString(resname), CultureInfo.InvariantCulture);
        }

        public decimal GetLocalizedDecimal(string resname)
        {
            return decimal.Parse(GetLocalizedString(resname), CultureInfo.InvariantCulture);
        }

        public float GetLocalizedFloat(string resname)
        {
            return float.Parse(GetLocalizedString(resname), CultureInfo.InvariantCulture);
        }

        public object GetLocalizedValue(string resname)
        {
            return strings.GetObject(resname);
        }
    }

    /// <summary>
    /// Prints the Loading message when a load starts.
    /// </summary>
    public class BusyIndicator : IXPBusyIndicator
    {
        private readonly TextWriter output;

        public BusyIndicator(TextWriter output)
        {
            this.output = output;
        }

        public void Busy(object ctx)
        {
            output.WriteLine(XPApp.GetLocalzedStringForId((int)ItemFactory.MessageStringEnum.Loading));
        }

        /// <summary>
        /// There is nothing to undo in a terminal: the loading line stays printed, one line per
        /// load.
        /// </summary>
        public void Done()
        {
        }
    }

    /// <summary>
    /// Saves the shown screen's view-model type and its SaveState() as JSON in the temp folder;
    /// Load shows that view model again through ReloadState, without Start.
    /// </summary>
    public class TombStoner : IXPTombStoner
    {
        public static readonly string FileName = Path.Combine(Path.GetTempPath(), "TennisTicker.state.json");

        private readonly Screens screens;

        public TombStoner(Screens screens)
        {
            this.screens = screens;
        }

        public void Save()
        {
            MvxViewModel viewModel = screens.Current;
            MethodInfo save = viewModel.GetType().GetMethod("SaveState");
            var saved = new JObject();
            saved["type"] = viewModel.GetType().FullName;
            // A view model without a SaveState method is saved with a null state.
            saved["state"] = save == null ? null : JToken.FromObject(save.Invoke(viewModel, null));
            File.WriteAllText(FileName, saved.ToString());
        }

        public void Load()
        {
            JObject saved = JObject.Parse(File.ReadAllText(FileName));
            // The type is looked up only in the assembly holding App, so only view models from
            // that assembly can be resumed.
            Type type = typeof(App).Assembly.GetType((string)saved["type"]);
            var viewModel = (MvxViewModel)Activator.CreateInstance(type);
            MethodInfo reload = type.GetMethod("ReloadState");
            // The JSON state is turned back into the declared type of ReloadState's first
            // parameter before the call.
            if (reload != null)
                reload.Invoke(viewModel, new[] { saved["state"].ToObject(reload.GetParameters()[0].ParameterType) });
            // The view model is shown only after ReloadState has run, so its first print already
            // has the resumed rows.
            screens.Show(viewModel);
        }
    }
}
