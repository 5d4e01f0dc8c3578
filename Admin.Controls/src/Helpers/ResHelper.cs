using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Helpers
{
	/// <summary>
	/// Provides methodes to use resources of the current assembly.
	/// </summary>
	/// <typeparam name="T">T.</typeparam>
	public class ResHelper<T> : INotifyPropertyChanged, IResHelper
	{
		/// <summary>
		/// Will be raised, when the property was changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanged event for the given property.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			// The local copy makes the null check and the invoke use the same delegate.
			var eh = PropertyChanged;
			eh?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Initializes a new instance of the ResHelper class.
		/// </summary>
		public ResHelper()
		{
			// register to locale change event
			ResourceManagerService.LocaleChanged += OnLocaleChanged;
		}

		/// <summary>
		/// Raises the PropertyChanged event, when the local has changed.
		/// </summary>
		/// <param name="sender">The object were the locale has changed.</param>
		/// <param name="e">The event arguments.</param>
		public void OnLocaleChanged(object sender, LocaleChangedEventArgs e)
		{
			// An empty property name tells WPF that every property changed, so indexer bindings
			// reread their strings in the new locale.
			RaisePropertyChanged(string.Empty);
		}

		/// <summary>
		/// Gets a resource for a given key.
		/// </summary>
		/// <param name="key">The resource key.</param>
		/// <returns></returns>
		public string this[string key] => Get(key);

		/// <summary>
		/// The culture of the chosen UI language (ResourceManagerService.ChangeLocale sets it on
		/// the UI thread), for formatting resource strings.
		/// </summary>
		public static System.Globalization.CultureInfo Current => System.Globalization.CultureInfo.CurrentUICulture;

	    /// <summary>
		/// Gets the resource string of the current assembly.
		/// </summary>
		/// <param name="key">A key, which consist of a RESX name and the resource string key separated by a '.'.</param>
		/// <returns>Returns the resource string of the given key.</returns>
		public static string Get(string key)
		{
			// Only the first two dot-separated parts are used: "InstallClientDialog.title" reads
			// key "title" from resource "InstallClientDialog". Further parts are ignored, a key
			// without a dot gives an empty string, and a null key throws.
			string[] keys = key.Split('.');

			if (keys.Length < 2)
				return string.Empty;

			return ResourceManagerService.GetResourceString(
				typeof (T),
				keys[0], // name
				keys[1], // key
				null);   // culture
		}

		/// <summary>
		/// Gets the image Uri of the current assembly.
		/// </summary>
		/// <param name="file">The file name of an image.</param>
		/// <returns>Returns the pack Uri for an image.</returns>
		public static Uri GetImageUri(string file)
		{
			// The pack Uri is resolved against the assembly that contains T.
			return Helper.GetPackUri("Resources/Images/" + file, typeof(T));
		}

		/// <summary>
		/// Gets and ImageSource from a given byte array.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static ImageSource GetImage(byte[] data)
		{
			// Null or empty data returns null without attempting to decode.
			if (data == null || data.Length < 1)
				return null;

			try
			{
				using (MemoryStream mStream = new MemoryStream(data, false))
				{
					BitmapImage image = new BitmapImage();
					image.BeginInit();
					// OnLoad reads the whole stream during EndInit, so disposing the stream
					// afterwards is allowed.
					image.CacheOption = BitmapCacheOption.OnLoad;
					image.StreamSource = mStream;
					image.EndInit();
					// A frozen image can be used from threads other than the one that created it.
					image.Freeze();
					return image;
				}
			}
			catch
			{}
			// Data that cannot be decoded as an image also gives null.
			return null;
		}
	}
}
