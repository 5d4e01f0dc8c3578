using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls
{
    /// <summary>
    /// Represents the control that is used for displaying and navigating across pages.
    /// </summary>
    [TemplatePart(Name = "PART_Cancel", Type = typeof(RadButton))]
    public class DataPager : Control
    {
        /// <summary>
        /// A change in IsBusy recomputes whether the cancel button is shown.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(DataPager),
                                               new PropertyMetadata(false, (s, e) =>
                                                {
                                                    var dataPager = s as DataPager;

                                                    if (dataPager != null)
                                                    {
                                                        dataPager.SetAbortButtonVisibility();
                                                    }
                                                }));

        /// <summary>
        /// EnableAutoLoad Dependency Property.
        /// </summary>
        public static readonly DependencyProperty EnableAutoLoadProperty =
            DependencyProperty.Register("EnableAutoLoad", typeof(bool), typeof(DataPager), new PropertyMetadata(false));

        /// <summary>
        /// PageSize Dependency Property.
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(DataPager), new PropertyMetadata(1000));

        /// <summary>
        /// PageIndex Dependency Property.
        /// </summary>
        public static readonly DependencyProperty PageIndexProperty =
            DependencyProperty.Register("PageIndex", typeof(int), typeof(DataPager), new PropertyMetadata(1));

        /// <summary>
        /// PageSizes Dependency Property.
        /// </summary>
        public static readonly DependencyProperty PageSizesProperty =
            DependencyProperty.Register("PageSizes", typeof(ICollection<int>), typeof(DataPager), new PropertyMetadata(new List<int>() { 100, 1000, 10000, 100000 }));

        /// <summary>
        /// PageCount Dependency Property.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(DataPager), new PropertyMetadata(1));

        /// <summary>
        /// ItemsCount Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ItemsCountProperty =
            DependencyProperty.Register("ItemsCount", typeof(string), typeof(DataPager));

        /// <summary>
        /// ItemsMarked Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ItemsMarkedProperty =
            DependencyProperty.Register("ItemsMarked", typeof(string), typeof(DataPager));

        /// <summary>
        /// Source Dependency Property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(IEnumerable), typeof(DataPager), new PropertyMetadata(null));

        /// <summary>
        /// PreviousPageCommand Dependency Property.
        /// </summary>
        public static readonly DependencyProperty PreviousPageCommandProperty =
            DependencyProperty.Register("PreviousPageCommand", typeof(ICommand), typeof(DataPager), new PropertyMetadata(null));

        /// <summary>
        /// NextPageCommand Dependency Property.
        /// </summary>
        public static readonly DependencyProperty NextPageCommandProperty =
            DependencyProperty.Register("NextPageCommand", typeof(ICommand), typeof(DataPager), new PropertyMetadata(null));

        /// <summary>
        /// Setting or clearing the command also recomputes the cancel button visibility, since the
        /// button needs both a command and IsBusy.
        /// </summary>
        public static readonly DependencyProperty AbortLoadCommandProperty =
            DependencyProperty.Register("AbortLoadCommand", typeof(ICommand), typeof(DataPager),
                                        new PropertyMetadata(null, (s, e) =>
                                        {
                                            var dataPager = s as DataPager;

                                            if (dataPager != null)
                                            {
                                                dataPager.SetAbortButtonVisibility();
                                            }
                                        }));
        /// <summary>
        /// Overrides the default style key of the <see cref="DataPager"/> class.
        /// </summary>
        static DataPager()
        {
            // WPF looks up the default style keyed by DataPager, which must supply PART_Cancel for
            // the abort button to work.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataPager), new FrameworkPropertyMetadata(typeof(DataPager)));
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether AutoLoad is enabled.
        /// </summary>
        public bool EnableAutoLoad
        {
            get { return (bool)this.GetValue(EnableAutoLoadProperty); }
            set { SetValue(EnableAutoLoadProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the number of data items displayed on a single page.
        /// </summary>
        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the index of the current page.
        /// </summary>
        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            // The default is 1. Nothing in this class checks PageIndex against PageCount.
            set { SetValue(PageIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the sizes of pages.
        /// </summary>
        public List<int> PageSizes
        {
            // The getter requires the stored value to be a List<int>, although the property is
            // registered as ICollection<int>. The default list is one instance shared by every
            // DataPager, so changing it changes them all.
            get { return (List<int>)GetValue(PageSizesProperty); }
            set { SetValue(PageSizesProperty, value); }
        }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        public int PageCount
        {
            get { return (int)GetValue(PageCountProperty); }
            set { SetValue(PageCountProperty, value); }
        }

        /// <summary>
        /// The getter prepends the localized label to the stored value; a stored "42" reads as the
        /// label followed by "42". Bindings read the dependency property directly and get only the
        /// stored value. string.Format with no arguments returns the format text unchanged.
        /// </summary>
        public string ItemsCount
        {
            get { return string.Format(ResHelper<Res>.Get("Common.ItemsCount")) + (string)GetValue(ItemsCountProperty); }
            set { SetValue(ItemsCountProperty, value); }
        }

        /// <summary>
        /// The same as ItemsCount: the label prefix applies only when the property is read in code.
        /// </summary>
        public string ItemsMarked
        {
            get { return string.Format(ResHelper<Res>.Get("Common.ItemsMarked")) + (string)GetValue(ItemsMarkedProperty); }
            set { SetValue(ItemsMarkedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the source for paging.
        /// </summary>
        public IEnumerable Source
        {
            get { return (IEnumerable)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the command that navigates to the previous page.
        /// </summary>
        public ICommand PreviousPageCommand
        {
            get { return (ICommand)GetValue(PreviousPageCommandProperty); }
            set { SetValue(PreviousPageCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines the command that navigates to the next page.
        /// </summary>
        public ICommand NextPageCommand
        {
            get { return (ICommand)GetValue(NextPageCommandProperty); }
            set { SetValue(NextPageCommandProperty, value); }
        }

        public ICommand AbortLoadCommand
        {
            get { return (ICommand)GetValue(AbortLoadCommandProperty); }
            set { SetValue(AbortLoadCommandProperty, value); }
        }

        /// <summary>
        /// This is null until a template is applied, and it stays null if the template has no
        /// RadButton named PART_Cancel.
        /// </summary>
        private RadButton _btnPartCancel;

        /// <summary>
        /// The button is Visible only while IsBusy is true and an AbortLoadCommand is set;
        /// otherwise it is Collapsed. Without the template part this does nothing.
        /// </summary>
        private void SetAbortButtonVisibility()
        {
            if (this._btnPartCancel != null)
            {
                this._btnPartCancel.Visibility = this.IsBusy && AbortLoadCommand != null
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Property changes made before the template exists find no button. The visibility is
        /// therefore recomputed once the part is fetched.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _btnPartCancel = GetTemplateChild("PART_Cancel") as RadButton;

            this.SetAbortButtonVisibility();
        }
    }
}
