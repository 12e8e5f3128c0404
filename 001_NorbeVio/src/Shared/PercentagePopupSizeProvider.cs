/*
 * Computes one popup dimension as a fraction of the main page's width, or of its height for a
 * height provider. The fraction is either fixed, or chosen by the page's current orientation. The
 * result is optionally clamped by MaxSize and MinSize.
 */
using System;
using Xamarin.Forms;
using NorbeVio.Core.Navigation;

namespace NorbeVio.Shared
{
    public class PercentagePopupSizeProvider : IPopupSizeProvider
    {
        private readonly bool _isHeightProvider;

        public double SizePercentage { get; }
        public double MinSize { get; set; }
        public double MaxSize { get; set; }
        public double LandscapeSizePercentage { get; }
        public double PortraitSizePercentage { get; }

        public PercentagePopupSizeProvider(double sizePercentage, bool isHeightProvider = false)
        {
            _isHeightProvider = isHeightProvider;
            if (sizePercentage <= 0 || sizePercentage > 100) throw new ArgumentOutOfRangeException("sizePercentage", sizePercentage, "% should be > 0 and <= 100");
            // Percent becomes a fraction, for example 50 becomes 0.5; LandscapeSizePercentage and
            // PortraitSizePercentage stay 0.
            this.SizePercentage = sizePercentage / 100;
        }

        public PercentagePopupSizeProvider(double landscapeValue, double portraitValue, bool isHeightProvider = false)
        {
            _isHeightProvider = isHeightProvider;
            if (landscapeValue <= 0 || landscapeValue > 100) throw new ArgumentOutOfRangeException("landscapeValue", landscapeValue, "% should be > 0 and <= 100");
            if (portraitValue <= 0 || portraitValue > 100) throw new ArgumentOutOfRangeException("portraitValue", portraitValue, "% should be > 0 and <= 100");
            // SizePercentage stays 0, which makes GetSize choose between these two by orientation.
            LandscapeSizePercentage = landscapeValue / 100;
            PortraitSizePercentage = portraitValue / 100;
        }

        public double GetSize()
        {
            var rootWidth = _isHeightProvider ? Application.Current.MainPage.Height : Application.Current.MainPage.Width;
            var page = Application.Current.MainPage;
            // Width greater than height means landscape; a square page counts as portrait. For
            // example, with (50, 90) on an 800x600 page: 0.5 * 800 = 400.
            var percentage = SizePercentage > 0 ? SizePercentage : (page.Width > page.Height ? LandscapeSizePercentage : PortraitSizePercentage);
            var value = percentage * rootWidth;
            // A MinSize or MaxSize of zero or below counts as unset. Max is applied first, then
            // Min, so Min wins when both apply.
            if (MaxSize > 0) value = Math.Min(value, MaxSize);
            // MinSize is capped at the page dimension itself. For example, with MinSize 1000 on an
            // 800-wide page, a value of 400 becomes 800, not 1000.
            if (MinSize > 0) value = Math.Max(value, Math.Min(rootWidth, MinSize));
            return value;
        }
    }
}
