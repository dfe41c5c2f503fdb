/*
 * Test helpers that run each test body on one STA thread with its own message loop. They use
 * reflection to reach private fields of WinForms and view objects so they can click buttons,
 * answer message boxes and file dialogs, raise mouse and key events, and count window pixels.
 * Dialogs relies on a WinForms timer, so it works only when called through Run while the action
 * pumps messages, as a modal dialog does. Picture and Image build bitmaps from a per-pixel
 * function.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Sense.Algorithm.Silicon.Tests
{
    /// <summary>
    /// Runs every test on one UI thread, answers the dialogs the code opens, and plays the user's
    /// mouse and keys on a view as a host's window would get them.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Get adds DeclaredOnly for each type it walks, so a private field declared on a base
        /// class is still found.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// This control is created on the UI thread, so invoking through it runs delegates on that
        /// thread.
        /// </summary>
        private static readonly Control marshal;

        static Ui()
        {
            // Invoke needs a created handle, so the static constructor waits until the thread has
            // made one.
            var ready = new ManualResetEvent(false);
            Control created = null;
            var thread = new Thread(() =>
            {
                created = new Control();
                created.CreateControl();
                ready.Set();
                // A loop with no form runs until the process ends, and a background thread does
                // not keep the process alive.
                Application.Run();
            }) { IsBackground = true };
            // WinForms common dialogs need an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            marshal = created;
        }

        public static void Run(Action action)
        {
            Exception error = null;
            // Invoke blocks until the delegate returns. The exception is caught inside so the
            // cleanup in finally still runs, then it is rethrown here with its original stack
            // trace.
            marshal.Invoke(new Action(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally
                {
                    // The list is copied first because disposing a form removes it from OpenForms
                    // during enumeration.
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                }
            }));
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Get<T>(object obj, string name)
        {
            // Throws MissingFieldException if no type in the chain declares the field, and
            // InvalidCastException if the value is not a T.
            for (var t = obj.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null) return (T)field.GetValue(obj);
            }
            throw new MissingFieldException(name);
        }

        public static void Click(object obj, string button) => Get<Button>(obj, button).PerformClick();

        /// <summary>
        /// Runs action while file dialogs are given file and message boxes are answered yes or no;
        /// returns the texts of the message boxes.
        /// </summary>
        public static List<string> Dialogs(Action action, string file = null, bool yes = true)
        {
            var shown = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            shown.Add(Get<string>(form, "msgbox_text"));
                            var buttons = Get<Button[]>(form, "buttons").Where(b => b != null).ToArray();
                            // A single button, or yes, clicks the first non-null button. Otherwise
                            // it clicks the second, so a two-button box with yes=false gets index
                            // 1.
                            buttons[yes || buttons.Length == 1 ? 0 : 1].PerformClick();
                        }
                        else if (form.GetType().Name == "DialogForm")
                        {
                            // The dialog's file name box is filled and its open/save button is
                            // pressed, as a user would do.
                            var dialog = Get<FileDialog>(form, "owner");
                            Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
                            Get<Button>(dialog, "openSaveButton").PerformClick();
                        }
                    }
                };
                // The timer starts before the action so that it ticks inside the action's modal
                // loop. Leaving the using block stops it.
                timer.Start();
                action();
            }
            return shown;
        }

        public static Form Host(Control control, int width = 400, int height = 300)
        {
            var host = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(width, height) };
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
            host.Show();
            // Processes pending messages so the control is laid out and shown before the test
            // continues.
            Application.DoEvents();
            return host;
        }

        /// <summary>
        /// Puts the cursor at (x, y) of the view's window and raises the mouse event kind there.
        /// </summary>
        public static void Mouse(FormSuperRender view, string kind, MouseButtons button, int x, int y, int delta = 0)
        {
            // The real cursor is moved too, for code that reads Cursor.Position. Kind names the
            // protected handler without "On", for example "MouseDown".
            Cursor.Position = view.HWin.PointToScreen(new Point(x, y));
            typeof(Control).GetMethod("On" + kind, Any).Invoke(view.HWin, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
        }

        public static void Key(FormSuperRender view, Keys key, bool down)
        {
            typeof(Control).GetMethod(down ? "OnKeyDown" : "OnKeyUp", Any).Invoke(view.HWin, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Returns the view's private _renderRect field.
        /// </summary>
        public static RectangleF View(FormSuperRender view) => Get<RectangleF>(view, "_renderRect");

        /// <summary>
        /// How many pixels of the view's window show the colour.
        /// </summary>
        public static int Count(FormSuperRender view, Color color)
        {
            var bmp = Get<Bitmap>(view.HWin.HalconWindow, "Buffer");
            // Both the bitmap's pixels and ToArgb use 32-bit ARGB, so colours compare as integers.
            // Opaque red, for example, matches only pixels that are also fully opaque red.
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var pixels = new int[bmp.Width * bmp.Height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            bmp.UnlockBits(data);
            return pixels.Count(p => p == color.ToArgb());
        }

        /// <summary>
        /// Writes a picture of the given size and pixels (lossless unless the name says jpg) and returns its path.
        /// </summary>
        public static string Picture(string path, int width, int height, Func<int, int, Color> pixel)
        {
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        bmp.SetPixel(x, y, pixel(x, y));
                // Jpeg is chosen only for a lowercase ".jpg" ending; any other name is saved as
                // BMP. The bitmap is 24-bit, so alpha is dropped.
                bmp.Save(path, path.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Bmp);
            }
            return path;
        }

        public static HImage Image(int width, int height, Func<int, int, Color> pixel)
        {
            var image = new HImage();
            // Each call writes to its own new folder, so calls never overwrite each other's file.
            image.ReadImage(Picture(Path.Combine(TempDir(), "img.bmp"), width, height, pixel));
            return image;
        }

        public static string TempDir()
        {
            // A GUID in "N" format is 32 hex digits without hyphens, which makes each folder name
            // unique.
            var dir = Path.Combine(Path.GetTempPath(), "flatfield-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
