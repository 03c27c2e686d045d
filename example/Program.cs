// Does the host application's part: creates the library's components as a UWP app would, hands
// them files through the storage API and prints what they produce.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VisioForge.MediaFramework.WinRT.MediaPlayer;
using VisioForge.MediaFramework.WinRT.Types;
using VisioForge.MediaFramework.WinRT.VideoCapture;
using VisioForge.MediaFramework.WinRT.VideoEdit;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml.Controls;

internal static class Program
{
    private const string Usage = "usage: capture OUTPUT [--caption TEXT] [--logo IMAGE] [--license KEY]"
        + " | play MEDIA [--logo IMAGE] [--license KEY]"
        + " | edit SOURCE OUTPUT [--logo IMAGE] [--trim START STOP] [--license KEY]";

    /// <summary>
    /// Maps a lower-cased file extension to an enum member name. OutputFormatOf parses that name
    /// into MediaFormat for capture or into OutputFormat for edit, so each name must be a member of
    /// whichever enum it is parsed into. Otherwise Enum.Parse throws an ArgumentException, which
    /// Main does not catch.
    /// </summary>
    private static readonly Dictionary<string, string> Formats = new Dictionary<string, string>
    {
        { ".wmv", "WMV" }, { ".mp4", "MP4" }, { ".wma", "WMA" }, { ".m4a", "M4A_AAC" }, { ".mp3", "MP3" },
    };

    /// <summary>
    /// args[0] is the command, and every later argument is either an option with its values or a
    /// file. For example, edit in.mp4 out.wmv --trim 5 12 gives the files in.mp4 and out.wmv and
    /// the option --trim = 5, 12. When an option is repeated, its last values win.
    /// </summary>
    private static async Task<int> Main(string[] args)
    {
        var files = new List<string>();
        var options = new Dictionary<string, string[]>();
        for (int i = 1; i < args.Length; i++)
        {
            // --trim takes a start and a stop; every other option takes one value.
            int count = args[i] == "--trim" ? 2 : 1;
            // An option whose values would run past the end is kept as a file instead. So play
            // a.mp4 --logo yields two files and falls through to the usage text.
            if (args[i].StartsWith("--") && i + count < args.Length)
            {
                options[args[i]] = args.Skip(i + 1).Take(count).ToArray();
                // Skips the consumed values; the loop's own increment then moves past the last of
                // them.
                i += count;
            }
            else
            {
                files.Add(args[i]);
            }
        }

        // With no arguments the command is empty, matches no branch and prints the usage.
        string command = args.Length > 0 ? args[0] : string.Empty;
        try
        {
            // A command runs only with exactly its number of files; any other combination prints
            // the usage and returns 1.
            if (command == "capture" && files.Count == 1)
            {
                return await Capture(files[0], options);
            }

            if (command == "play" && files.Count == 1)
            {
                return await Play(files[0], options);
            }

            if (command == "edit" && files.Count == 2)
            {
                return await Edit(files[0], files[1], options);
            }

            Console.Error.WriteLine(Usage);
        }
        catch (FileNotFoundException e)
        {
            Console.Error.WriteLine("not found: " + e.FileName);
        }
        catch (FormatException e)
        {
            Console.Error.WriteLine(e.Message);
        }

        return 1;
    }

    private static async Task<int> Capture(string output, Dictionary<string, string[]> options)
    {
        // The output format is resolved before any device is opened, so an unknown extension fails
        // before anything starts.
        var format = OutputFormatOf<MediaFormat>(output);
        var capture = new VFVideoCapture();
        capture.Debug_Mode = true;
        capture.OnError += (sender, e) => Console.WriteLine("OnError " + e.Level + ": " + e.Message);
        if (options.ContainsKey("--license"))
        {
            capture.SetLicenseKey(options["--license"][0]);
        }

        await capture.Init();
        Console.WriteLine("video devices: " + string.Join(", ", capture.Video_CaptureDevices));
        Console.WriteLine("audio devices: " + string.Join(", ", capture.Audio_CaptureDevices));
        // The first listed device of each kind is used. First throws InvalidOperationException on
        // an empty list, and Main does not catch it.
        capture.Video_CaptureDevice = capture.Video_CaptureDevices.First();
        capture.Audio_CaptureDevice = capture.Audio_CaptureDevices.First();
        // These format lists belong to the devices chosen just above, so those two assignments
        // must come first.
        var videoFormats = (await capture.Video_CaptureDevice_Formats()).ToList();
        var audioFormats = (await capture.Audio_CaptureDevice_Formats()).ToList();
        Console.WriteLine("video formats: " + string.Join(", ", videoFormats));
        Console.WriteLine("audio formats: " + string.Join(", ", audioFormats));

        capture.Source = SourceKind.VideoSource;
        capture.Video_CaptureDevice_Format = videoFormats[0];
        capture.Audio_CaptureDevice_Format = audioFormats[0];
        capture.Audio_Record = true;
        await capture.StartDevice();
        var screen = new CaptureElement();
        await capture.StartPreview(screen);
        Console.WriteLine("previewing: " + screen.Source.IsPreviewing);

        var caps = capture.CameraControl_GetCapabilities(CameraControlProperty.Brightness);
        bool auto;
        Console.WriteLine("brightness: supported " + caps.Supported + ", " + caps.Min + " to " + caps.Max + " step " + caps.Step
            + ", value " + capture.CameraControl_GetValue(CameraControlProperty.Brightness, out auto) + ", auto " + auto);
        // Sets brightness to the top of the reported range and reads it back, which shows whether
        // the value was taken.
        capture.CameraControl_SetValue(CameraControlProperty.Brightness, false, caps.Max);
        Console.WriteLine("brightness set to maximum: " + capture.CameraControl_GetValue(CameraControlProperty.Brightness, out auto));

        bool mute;
        capture.Audio_CaptureDevice_Volume_Set(50, false);
        Console.WriteLine("volume: " + capture.Audio_CaptureDevice_Volume_Get(out mute) + " %, muted " + mute);

        if (options.ContainsKey("--caption"))
        {
            await capture.Effects_Captions_Add(options["--caption"][0], "Arial", 24, Colors.Black, true, false);
        }

        if (options.ContainsKey("--logo"))
        {
            string logo = options["--logo"][0];
            // The logo is passed as its containing folder plus its file name, as FolderOf and
            // Path.GetFileName split the path.
            await capture.Video_Effects_Add_ImageLogo(true, true, await FolderOf(logo), Path.GetFileName(logo), 10, 10);
            await capture.Video_Effects_Update();
        }

        // ReplaceExisting overwrites an output file that already exists.
        capture.Output_File = await (await FolderOf(output)).CreateFileAsync(Path.GetFileName(output), CreationCollisionOption.ReplaceExisting);
        capture.Output_Format = format;
        // The capture is stopped right after it starts. Preview and device are then stopped in the
        // reverse order of starting, and the StartCapture result is printed only after all of
        // that.
        bool started = await capture.StartCapture();
        await capture.StopCapture();
        await capture.StopPreview(screen);
        capture.StopDevice();
        Console.WriteLine("StartCapture: " + started);
        // The output file is read back as text and printed.
        Console.Write(File.ReadAllText(capture.Output_File.Path));
        return 0;
    }

    private static async Task<int> Play(string media, Dictionary<string, string[]> options)
    {
        var player = new VFMediaPlayer();
        var element = new MediaElement();
        // The element is handed to Init before the source file is set.
        player.Init(element);
        player.Source_File = await StorageFile.GetFileFromPathAsync(media);
        if (options.ContainsKey("--license"))
        {
            player.SetLicenseKey(options["--license"][0]);
        }

        if (options.ContainsKey("--logo"))
        {
            string logo = options["--logo"][0];
            await player.Video_Effects_Add_ImageLogo(await FolderOf(logo), Path.GetFileName(logo), 10, 10);
        }

        // Effects are updated even when no logo was added.
        player.Video_Effects_Update();
        // After each playback call the element's state is printed, showing how Play, Pause, Resume
        // and Stop change it.
        await player.Play();
        PrintElement("Play", element);
        player.Pause();
        PrintElement("Pause", element);
        player.Resume();
        PrintElement("Resume", element);
        player.Stop();
        PrintElement("Stop", element);
        return 0;
    }

    private static async Task<int> Edit(string source, string output, Dictionary<string, string[]> options)
    {
        var format = OutputFormatOf<OutputFormat>(output);
        var editor = new VFVideoEdit();
        // The handlers are attached before Start, so the error, progress and completion events of
        // the run are printed.
        editor.OnError += (sender, e) => Console.WriteLine("OnError " + e.Level + ": " + e.Message);
        editor.OnProgress += (sender, e) => Console.WriteLine("OnProgress " + e.Progress);
        editor.OnComplete += (sender, e) => Console.WriteLine("OnComplete");
        editor.Source_File = await StorageFile.GetFileFromPathAsync(source);
        editor.Output_File = await (await FolderOf(output)).CreateFileAsync(Path.GetFileName(output), CreationCollisionOption.ReplaceExisting);
        editor.Output_Format = format;
        if (options.ContainsKey("--license"))
        {
            editor.SetLicenseKey(options["--license"][0]);
        }

        if (options.ContainsKey("--trim"))
        {
            // Trim values are seconds, so --trim 5 12.5 sets 5 s as Trim_Start and 12.5 s as
            // Trim_Stop. double.Parse uses the current culture, and a value it cannot read throws
            // FormatException, which Main prints.
            editor.Trim_Start = TimeSpan.FromSeconds(double.Parse(options["--trim"][0]));
            editor.Trim_Stop = TimeSpan.FromSeconds(double.Parse(options["--trim"][1]));
        }

        if (options.ContainsKey("--logo"))
        {
            string logo = options["--logo"][0];
            await editor.Video_Effects_Add_ImageLogo(await FolderOf(logo), Path.GetFileName(logo), 10, 10);
        }

        bool done = await editor.Start();
        Console.WriteLine("Start: " + done);
        // If the output file no longer exists after Start, a note is printed instead of its
        // content.
        Console.Write(File.Exists(editor.Output_File.Path) ? File.ReadAllText(editor.Output_File.Path) : "output deleted\n");
        // The exit code is 0 only when Start returned true.
        return done ? 0 : 1;
    }

    private static void PrintElement(string step, MediaElement element)
    {
        // Prints one line with the element's state, MIME type and rate, then writes each video
        // effect in its string form.
        Console.WriteLine(step + ": " + element.CurrentState + ", " + element.SourceMimeType + ", rate " + element.PlaybackRate);
        foreach (var effect in element.VideoEffects)
        {
            Console.Write(effect);
        }
    }

    private static T OutputFormatOf<T>(string path) where T : struct
    {
        string name;
        // The extension is lower-cased first, so clip.M4A finds .m4a and parses M4A_AAC. A path
        // without an extension gives an empty extension, which is not in the table and so throws
        // FormatException.
        if (!Formats.TryGetValue(Path.GetExtension(path).ToLowerInvariant(), out name))
        {
            throw new FormatException("unknown output format: " + Path.GetExtension(path) + " (use .wmv .mp4 .wma .m4a .mp3)");
        }

        return Enum.Parse<T>(name);
    }

    private static async Task<StorageFolder> FolderOf(string path)
    {
        // A relative path is resolved against the working directory first, so out.mp4 names the
        // folder the program runs in.
        return await StorageFolder.GetFolderFromPathAsync(Path.GetDirectoryName(Path.GetFullPath(path)));
    }
}
