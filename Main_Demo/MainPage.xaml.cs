/*
 * Drives a camera capture engine from a single XAML page, with one event handler per button or
 * list. The constructor creates the engine and fills the font-colour list, and the page's load
 * handler lists the capture devices. Picking a device then refreshes its format list. The
 * start-preview handler copies the chosen devices and formats into the engine, then opens the
 * device and shows the preview. Recording to a picked file, text captions and camera controls such
 * as brightness or zoom go through the same engine instance, which every handler shares.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using VisioForge.MediaFramework.WinRT.VideoCapture;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Types = VisioForge.MediaFramework.WinRT.Types;

namespace Main_Demo
{
    /// <summary>
    /// Main page of the video capture demo.
    /// </summary> 
    public sealed partial class MainPage
    {
        /// <summary>
        /// The one capture engine, created in the constructor and used by every handler. Init must
        /// finish in the load handler before its device lists are read.
        /// </summary>
        private VFVideoCapture videoCapture;

        /// <summary>
        /// Colour passed to new text captions. It is Black until a pick in cbFontColor replaces it.
        /// </summary>
        private Windows.UI.Color FontColor;

        public MainPage()
        {
            this.InitializeComponent();

            // The error handler is attached as soon as the engine exists, so errors from Init and
            // from every later call reach the log.
            videoCapture = new VFVideoCapture();
            videoCapture.OnError += videoCapture_OnError;
            FontColor = Windows.UI.Colors.Black;

            // Each public static colour property of Windows.UI.Colors becomes one list item,
            // stored as its PropertyInfo. cbFontColor_SelectionChanged reads the colour back from
            // that property, so the list holds no Color values itself.
            foreach (var prop in typeof(Windows.UI.Colors).GetTypeInfo().DeclaredProperties)
            {
                cbFontColor.Items?.Add(prop);
            }

            // Index 0 is the first declared property in reflection order, which may not be Black.
            cbFontColor.SelectedIndex = 0;
        }

        private void videoCapture_OnError(object sender, VisioForge.MediaFramework.WinRT.Types.ErrorsEventArgs e)
        {
            // Messages are appended, not replaced, so the log keeps every error in order, one per
            // line.
            edLog.Text += e.Message + Environment.NewLine; 
        }

        /// <summary>
        /// Invoked when this page is about to be displayed in a Frame.
        /// </summary>
        /// <param name="e">Event data that describes how this page was reached.
        /// This parameter is typically used to configure the page.</param>
        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
        }

        private async void btStartPreview_Click(object sender, RoutedEventArgs e)
        {
            // An unset checkbox state (null) counts as debug mode off.
            videoCapture.Debug_Mode = cbDebugMode.IsChecked ?? false;

            videoCapture.Source = Types.SourceKind.VideoSource;

            // A device and a format must be selected. The page load selects the first of each when
            // any exist; with none (no camera, or no audio device while audio is recorded) the
            // preview is not started.
            if (cbVideoSource.SelectedItem == null || cbVideoFormat.SelectedItem == null ||
                ((cbAudioRecord.IsChecked ?? false) && (cbAudioSource.SelectedItem == null || cbAudioFormat.SelectedItem == null)))
            {
                return;
            }

            // Every device and format setting is assigned before StartDevice, so the device opens
            // with the current selections.
            videoCapture.Video_CaptureDevice = cbVideoSource.SelectedItem.ToString();
            videoCapture.Video_CaptureDevice_Format = cbVideoFormat.SelectedItem.ToString();

            if (cbAudioRecord.IsChecked ?? false)
            {
                videoCapture.Audio_Record = true;
                videoCapture.Audio_CaptureDevice = cbAudioSource.SelectedItem.ToString();
                videoCapture.Audio_CaptureDevice_Format = cbAudioFormat.SelectedItem.ToString();
            }
            else
            {
                videoCapture.Audio_Record = false;
            }

            // The device is opened first, and the preview is then drawn into the page's
            // videoWindow element.
            await videoCapture.StartDevice();
            await videoCapture.StartPreview(videoWindow);
        }

        private async void btStopPreview_Click(object sender, RoutedEventArgs e)
        {
            // This reverses the start order: the preview is stopped before the device is closed.
            await videoCapture.StopPreview(videoWindow);

            videoCapture.StopDevice();
        }

        private async void Page_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Init is awaited before the lists are read, so they hold the devices Init found.
            await videoCapture.Init();

            // video capture devices
            foreach (var device in videoCapture.Video_CaptureDevices)
            {
                cbVideoSource.Items?.Add(device);
            }

            // select first item
            if (cbVideoSource.Items?.Count > 0)
            {
                cbVideoSource.SelectedIndex = 0;
            }

            // audio capture devices
            foreach (var device in videoCapture.Audio_CaptureDevices)
            {
                cbAudioSource.Items?.Add(device);
            }

            // select first item
            if (cbAudioSource.Items?.Count > 0)
            {
                cbAudioSource.SelectedIndex = 0;
            }

            // Index 1 is 16 bits, and index 0 is 44100 Hz, matching the XAML item order.
            cbAudioBPS.SelectedIndex = 1;
            cbAudioSampleRate.SelectedIndex = 0;
        }

        /// <summary>
        /// Records to a file the user picks. Cancelling the picker leaves the engine untouched.
        /// </summary>
        private async void btStartCapture_Click(object sender, RoutedEventArgs e)
        {
            FileSavePicker videoFilePicker = new FileSavePicker();

            // The dialog offers both types. The written format still comes from cbOutputFormat,
            // not from the extension picked here.
            videoFilePicker.FileTypeChoices.Add("Windows Media Video", new List<string>() { ".wmv" });
            videoFilePicker.FileTypeChoices.Add("MP4 Video", new List<string>() { ".mp4" });

            videoFilePicker.CommitButtonText = "Select Video File";
            videoFilePicker.DefaultFileExtension = ".MP4";

            var file = await videoFilePicker.PickSaveFileAsync();

            // PickSaveFileAsync returns null when the dialog is cancelled.
            if (file == null)
            {
                return;
            }

            var path = file.Path;

            // The capture writes to the picked file, in the format picked in cbOutputFormat: index
            // 0 is WMV and 1 is MP4, as in cbOutputFormat_SelectionChanged.
            videoCapture.Output_File = file;
            videoCapture.Output_Format = cbOutputFormat.SelectedIndex == 1 ? Types.MediaFormat.MP4 : Types.MediaFormat.WMV;

            // The output file and format are set just before this call so that the capture starts
            // with them.
            await videoCapture.StartCapture();
        }

        private async void btStopCapture_Click(object sender, RoutedEventArgs e)
        {
            if (videoCapture != null)
            {
                await videoCapture.StopCapture();
            }
        }

        private void cbOutputFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This guard covers the handler being raised while the page's XAML is still loading,
            // before the field is assigned.
            if (cbOutputFormat != null)
            {
                // Only indexes 0 and 1 are handled. Any other index leaves the filename box and
                // quality list as they are.
                if (cbOutputFormat.SelectedIndex == 0)
                {
                    edOutputFilename.Text = "video.wmv";
                    cbVideoQuality.IsEnabled = true;
                }
                else if (cbOutputFormat.SelectedIndex == 1)
                {
                    edOutputFilename.Text = "video.mp4";
                    cbVideoQuality.IsEnabled = true;
                }
            }
        }

        private void cbFontColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after the list is cleared.
            if (cbFontColor.SelectedIndex == -1)
            {
                return;
            }

            // The item is a PropertyInfo added by the constructor. GetValue(null) reads the static
            // property, for example the Red property gives Colors.Red.
            var propertyInfo = cbFontColor.SelectedItem as System.Reflection.PropertyInfo;

            FontColor = (Windows.UI.Color)propertyInfo?.GetValue(null);
        }

        private async void btAddTextLogo_Click(object sender, RoutedEventArgs e)
        {
            // An empty caption is ignored and nothing is added.
            if (edTextLogoText.Text == "")
            {
                return;
            }

            // Windows line breaks are turned into single newlines, so "A\r\nB" becomes "A\nB". The
            // font size is parsed from the text of the chosen ComboBoxItem, for example "24" gives
            // 24.
            await videoCapture.Effects_Captions_Add(
                    edTextLogoText.Text.Replace("\r\n", "\n"),
                    edTextLogoFontFamily.Text,
                    int.Parse((cbFontSize.SelectionBoxItem as ComboBoxItem)?.Content.ToString() ?? string.Empty),
                    FontColor,
                    cbTextLogoBold.IsChecked ?? false,
                    cbTextLogoItalic.IsChecked ?? false);
        }

        /// <summary>
        /// Runs whenever a video device is picked, including the first-item pick made on page load.
        /// </summary>
        private async void cbVideoSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The formats call takes no device argument, so the device is assigned before the
            // formats are queried.
            this.videoCapture.Video_CaptureDevice = (string)this.cbVideoSource.SelectedValue;
            var formats = await this.videoCapture.Video_CaptureDevice_Formats();
            // Clearing first removes the previous device's formats, so only formats of the current
            // device can be picked.
            this.cbVideoFormat.Items.Clear();
            foreach (var format in formats)
            {
                this.cbVideoFormat.Items.Add(format);
            }

            // The first format is preselected, so the start-preview check finds a selected format.
            this.cbVideoFormat.SelectedIndex = 0;
        }

        /// <summary>
        /// Works like the video handler above, for the audio device and its formats.
        /// </summary>
        private async void cbAudioSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.videoCapture.Audio_CaptureDevice = (string)this.cbAudioSource.SelectedValue;
            var formats = await this.videoCapture.Audio_CaptureDevice_Formats();
            this.cbAudioFormat.Items.Clear();
            foreach (var format in formats)
            {
                this.cbAudioFormat.Items.Add(format);
            }

            this.cbAudioFormat.SelectedIndex = 0;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.videoCapture.Test();
        }

        /// <summary>
        /// Loads nine camera properties into their slider and auto checkbox, using the same steps
        /// for each one. Min and Max are set before Value because a Slider clamps Value to its
        /// current range. For example, with an old range of 0 to 10, a reading of 128 on a 0 to 255
        /// scale would be cut to 10 if it were set first.
        /// </summary>
        private void btCameraControlRead_Click(object sender, RoutedEventArgs e)
        {
            var caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Brightness);
            slCCBrightness.Minimum = caps.Min;
            slCCBrightness.Maximum = caps.Max;
            // The out flag reports whether the property is in automatic mode, and it checks the
            // auto box below.
            slCCBrightness.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Brightness, out var flag);
            // The slider is disabled when the camera does not support the property, and the auto
            // box is disabled when it has no automatic mode.
            slCCBrightness.IsEnabled = caps.Supported;
            slCCBrightness.StepFrequency = caps.Step;
            cbCCBrightnessAuto.IsEnabled = caps.AutoModeSupported;
            cbCCBrightnessAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Hue);
            slCCHue.Minimum = caps.Min;
            slCCHue.Maximum = caps.Max;
            slCCHue.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Hue, out flag);
            slCCHue.IsEnabled = caps.Supported;
            slCCHue.StepFrequency = caps.Step;
            cbCCHueAuto.IsEnabled = caps.AutoModeSupported;
            cbCCHueAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Contrast);
            slCCContrast.Minimum = caps.Min;
            slCCContrast.Maximum = caps.Max;
            slCCContrast.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Contrast, out flag);
            slCCContrast.IsEnabled = caps.Supported;
            slCCContrast.StepFrequency = caps.Step;
            cbCCContrastAuto.IsEnabled = caps.AutoModeSupported;
            cbCCContrastAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.BacklightCompensation);
            slCCBacklight.Minimum = caps.Min;
            slCCBacklight.Maximum = caps.Max;
            slCCBacklight.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.BacklightCompensation, out flag);
            slCCBacklight.IsEnabled = caps.Supported;
            slCCBacklight.StepFrequency = caps.Step;
            cbCCBacklightAuto.IsEnabled = caps.AutoModeSupported;
            cbCCBacklightAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Exposure);
            slCCExposure.Minimum = caps.Min;
            slCCExposure.Maximum = caps.Max;
            slCCExposure.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Exposure, out flag);
            slCCExposure.IsEnabled = caps.Supported;
            slCCExposure.StepFrequency = caps.Step;
            cbCCExposureAuto.IsEnabled = caps.AutoModeSupported;
            cbCCExposureAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Focus);
            slCCFocus.Minimum = caps.Min;
            slCCFocus.Maximum = caps.Max;
            slCCFocus.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Focus, out flag);
            slCCFocus.IsEnabled = caps.Supported;
            slCCFocus.StepFrequency = caps.Step;
            cbCCFocusAuto.IsEnabled = caps.AutoModeSupported;
            cbCCFocusAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Pan);
            slCCPan.Minimum = caps.Min;
            slCCPan.Maximum = caps.Max;
            slCCPan.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Pan, out flag);
            slCCPan.IsEnabled = caps.Supported;
            slCCPan.StepFrequency = caps.Step;
            cbCCPanAuto.IsEnabled = caps.AutoModeSupported;
            cbCCPanAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Tilt);
            slCCTilt.Minimum = caps.Min;
            slCCTilt.Maximum = caps.Max;
            slCCTilt.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Tilt, out flag);
            slCCTilt.IsEnabled = caps.Supported;
            slCCTilt.StepFrequency = caps.Step;
            cbCCTiltAuto.IsEnabled = caps.AutoModeSupported;
            cbCCTiltAuto.IsChecked = flag;

            caps = videoCapture.CameraControl_GetCapabilities(Types.CameraControlProperty.Zoom);
            slCCZoom.Minimum = caps.Min;
            slCCZoom.Maximum = caps.Max;
            slCCZoom.Value = videoCapture.CameraControl_GetValue(Types.CameraControlProperty.Zoom, out flag);
            slCCZoom.IsEnabled = caps.Supported;
            slCCZoom.StepFrequency = caps.Step;
            cbCCZoomAuto.IsEnabled = caps.AutoModeSupported;
            cbCCZoomAuto.IsChecked = flag;
        }

        /// <summary>
        /// Writes all nine properties back from the sliders and auto boxes in one pass. An unset
        /// checkbox (null) counts as manual mode, because only true selects auto.
        /// </summary>
        private void btCameraControlSet_Click(object sender, RoutedEventArgs e)
        {
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Brightness, cbCCBrightnessAuto.IsChecked == true, slCCBrightness.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.BacklightCompensation, cbCCBacklightAuto.IsChecked == true, slCCBacklight.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Contrast, cbCCContrastAuto.IsChecked == true, slCCContrast.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Exposure, cbCCExposureAuto.IsChecked == true, slCCExposure.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Focus, cbCCFocusAuto.IsChecked == true, slCCFocus.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Hue, cbCCHueAuto.IsChecked == true, slCCHue.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Pan, cbCCPanAuto.IsChecked == true, slCCPan.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Tilt, cbCCTiltAuto.IsChecked == true, slCCTilt.Value);
            videoCapture.CameraControl_SetValue(Types.CameraControlProperty.Zoom, cbCCZoomAuto.IsChecked == true, slCCZoom.Value);
        }
    }
}
