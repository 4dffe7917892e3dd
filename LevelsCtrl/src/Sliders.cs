using System.Windows;
using System.Windows.Controls;

namespace LevelsCtrl
{
    /// <summary>
    /// A vertical slider in dB from a minimum up to 0 dB. A move by the user raises LevelChanged;
    /// a value set by code raises nothing, so loading a configuration and the linked steps report
    /// nothing back.
    /// </summary>
    public class DbSlider : UserControl
    {
        protected readonly Slider slider;
        private bool setting;

        public event SliderEventHandler LevelChanged;

        protected DbSlider(double minimum_dB)
        {
            slider = new Slider();
            slider.Orientation = Orientation.Vertical;
            slider.HorizontalAlignment = HorizontalAlignment.Center;
            slider.Minimum = minimum_dB;
            slider.Maximum = 0.0;
            slider.SmallChange = 0.5;
            slider.LargeChange = 3.0;
            slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
            Content = slider;
        }

        /// <summary>
        /// Moves the slider without raising LevelChanged; a level out of range stops at the end.
        /// </summary>
        protected void SetSliderValue(double value_dB)
        {
            setting = true;
            slider.Value = LevelMath.Limit(value_dB, slider.Minimum, slider.Maximum);
            setting = false;
        }

        protected virtual void OnLevelChanged(SliderEventArgs e)
        {
            if (LevelChanged != null) LevelChanged(this, e);
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!setting)
            {
                SliderEventArgs args = new SliderEventArgs();
                args.NewValue_dB = e.NewValue;
                args.OldValue_dB = e.OldValue;
                args.Value_lin = LevelMath.ToLinear(e.NewValue);
                OnLevelChanged(args);
            }
        }
    }

    /// <summary>
    /// The level of one output column, -40..0 dB. While the levels are linked, the others follow
    /// a move by the same step (SetLevelDelta); each keeps the level it would have without the
    /// slider's ends, so one pushed against an end gets its distance back on the way back.
    /// </summary>
    public class LevelSlider : DbSlider
    {
        private double linked_level;

        public LevelSlider() : base(-40.0)
        {
        }

        /// <summary>
        /// The column, 1 to 9; it goes out as SliderEventArgs.Index.
        /// </summary>
        public int Index { get; set; }

        public Slider LevelOwnSlider
        {
            get { return slider; }
        }

        /// <summary>
        /// Shows a level in dB without raising LevelChanged. single_channel (true when a channel is
        /// set on its own, false when all are loaded) changes nothing here.
        /// </summary>
        public void SetLevelValue(double value_dB, bool single_channel)
        {
            SetSliderValue(value_dB);
            ResetLinkedLevel();
        }

        public void SetLevelDelta(double delta_dB)
        {
            linked_level += delta_dB;
            SetSliderValue(linked_level);
        }

        /// <summary>
        /// Drops what the linked steps pushed past the slider's ends.
        /// </summary>
        public void ResetLinkedLevel()
        {
            linked_level = slider.Value;
        }

        protected override void OnLevelChanged(SliderEventArgs e)
        {
            linked_level = e.NewValue_dB;
            e.Index = Index;
            base.OnLevelChanged(e);
        }
    }

    /// <summary>
    /// The master volume, -60..0 dB (the setup wizard starts it at -45 dB).
    /// </summary>
    public class VolumeSlider : DbSlider
    {
        public VolumeSlider() : base(-60.0)
        {
        }

        /// <summary>
        /// Shows a linear gain without raising LevelChanged.
        /// </summary>
        public void SetLevelValue(float value_lin)
        {
            SetSliderValue(LevelMath.ToDb(value_lin));
        }
    }

    /// <summary>
    /// The subwoofer level, on the master volume's scale.
    /// </summary>
    public class SubwooferSlider : VolumeSlider
    {
    }
}
