/*
 * Holds settings for a file dialog as plain properties. With no constructor, every string starts
 * null and OverwritePrompt starts false.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    public class FileDialogOptions
    {
        public string Title
        {
            get;
            set;
        }

        public bool OverwritePrompt
        {
            get;
            set;
        }

        public string FileName
        {
            get;
            set;
        }

        public string Filter
        {
            get;
            set;
        }

        public string InitialDirectory
        {
            get;
            set;
        }

        public string DefaultExt
        {
            get;
            set;
        }
    }
}
