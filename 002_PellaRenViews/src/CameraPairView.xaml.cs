/*
 * Lets the user drag a region of interest (ROI) on either of two camera overlay bitmaps and turns
 * it into a rectangle the camera accepts. Mouse-down on an overlay records a start point in bitmap
 * pixels, captures the mouse and starts a 60 ms timer. Mouse-move updates the end point and a
 * coordinates popup, and the timer redraws the rubber-band frame from those shared points.
 * Mouse-up puts the points in order, snaps them through GetMinValidROIRect, writes the result to
 * the camera settings, reads it back and restores the full sensor. Apply and Cancel later reuse or
 * reset the same stored points.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using PellaRen.Common.ViewModels;
using PellaRen.Devices;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;
using Timer = System.Timers.Timer;

namespace PellaRen.Views
{
    public partial class CameraPairView
    {
        /// <summary>
        /// Defaults to None. Only CameraVerify and None allow ROI drawing: every mouse handler
        /// checks for them, and other types get an arrow cursor.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type",
            typeof(CameraPairViewType), typeof(CameraPairView), new PropertyMetadata((CameraPairViewType.None), TypeChangedCallback));

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so its handler must
        /// marshal to the dispatcher. It runs only between an overlay's mouse-down and mouse-up.
        /// </summary>
        private readonly Timer timer = new Timer(60);
        
        /// <summary>
        /// Start and current points are kept in overlay bitmap pixels, not screen units. They are
        /// shared by the mouse handlers, the redraw timer and the Apply buttons, so Apply uses
        /// whatever the last drag or Cancel left here.
        /// </summary>
        private Point currentPointA;
        private Point currentPointB;
        private bool drawingA;
        private bool drawingB;
        private bool isMouseDown;
        private Point startPointA;
        private Point startPointB;
        public bool ROIBoxDrawn = false;

        private readonly Timer calibrateTimer = new Timer(60);

        public CameraPairView()
        {
            // InitializeComponent must run first, because SetupClickEvents and the cursor lines
            // use named elements that it creates.
            InitializeComponent();
            timer.Elapsed += TimerOnElapsed;
            calibrateTimer.Elapsed += CalibrateTimerOnElapsed;
            SetupClickEvents();

            RoiOverlayA.Cursor = (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None) ? Cursors.Pen : Cursors.Arrow;
            RoiOverlayB.Cursor = (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None) ? Cursors.Pen : Cursors.Arrow;
        }

        private static void TypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The static callback gets the owning object, so it casts back to reach this
            // instance's overlays.
            var control = obj as CameraPairView;
            if (control == null)
                return;

            // The overlays get the cursor of the new type; the constructor only saw None.
            var cursor = (control.Type == CameraPairViewType.CameraVerify || control.Type == CameraPairViewType.None) ? Cursors.Pen : Cursors.Arrow;
            control.RoiOverlayA.Cursor = cursor;
            control.RoiOverlayB.Cursor = cursor;

        }

        public CameraPairViewType Type
        {
            get { return (CameraPairViewType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Hooks up both cameras' Apply and Cancel buttons.
        /// </summary>
        private void SetupClickEvents()
        {
            ROIAApplyButton.Click += ROIAApplyButton_Click;
            ROIACancelButton.Click += ROIACancelButton_Click;

            ROIBApplyButton.Click += ROIBApplyButton_Click;
            ROIBCancelButton.Click += ROIBCancelButton_Click;
        }

        /// <summary>
        /// Only redraws; the points it uses are written by the mouse-move handlers on the UI
        /// thread. The early check skips the dispatcher round-trip when no drag is active.
        /// </summary>
        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            if (!isMouseDown) return;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // drawingA and drawingB are set as a pair on mouse-down, so false here means
                // camera B is being dragged.
                if (drawingA)
                {
                    // Drawing on CAMERA A
                    Point tempStart = new Point();
                    Point tempEnd = new Point();

                    // Sorts each axis so tempStart is the top-left corner and tempEnd the
                    // bottom-right. For example, start (300, 200) and current (100, 250) give
                    // (100, 200) to (300, 250).
                    if (startPointA.X <= currentPointA.X)
                    {
                        tempStart.X = startPointA.X;
                        tempEnd.X = currentPointA.X;
                    }
                    else
                    {
                        tempStart.X = currentPointA.X;
                        tempEnd.X = startPointA.X;
                    }

                    if (startPointA.Y <= currentPointA.Y)
                    {
                        tempStart.Y = startPointA.Y;
                        tempEnd.Y = currentPointA.Y;
                    }
                    else
                    {
                        tempStart.Y = currentPointA.Y;
                        tempEnd.Y = startPointA.Y;
                    }

                    // Clearing first removes the previous tick's frame. FillRectangle takes two
                    // corners, not a size. A magenta rectangle 12 pixels larger on every side,
                    // overlaid by a fully transparent one, leaves a 12-pixel frame.
                    ViewModel.RoiOverlayA.Clear();
                    ViewModel.RoiOverlayA.FillRectangle((int)tempStart.X - 12, (int)tempStart.Y - 12, (int)tempEnd.X + 12, (int)tempEnd.Y + 12, Colors.Magenta);
                    ViewModel.RoiOverlayA.FillRectangle((int)tempStart.X, (int)tempStart.Y, (int)tempEnd.X, (int)tempEnd.Y, Color.FromArgb(0, 0, 0, 0));
                }
                else
                {
                    // Drawing on CAMERA B
                    Point tempStart = new Point();
                    Point tempEnd = new Point();

                    if (startPointB.X <= currentPointB.X)
                    {
                        tempStart.X = startPointB.X;
                        tempEnd.X = currentPointB.X;
                    }
                    else
                    {
                        tempStart.X = currentPointB.X;
                        tempEnd.X = startPointB.X;
                    }

                    if (startPointB.Y <= currentPointB.Y)
                    {
                        tempStart.Y = startPointB.Y;
                        tempEnd.Y = currentPointB.Y;
                    }
                    else
                    {
                        tempStart.Y = currentPointB.Y;
                        tempEnd.Y = startPointB.Y;
                    }

                    ViewModel.RoiOverlayB.Clear();
                    ViewModel.RoiOverlayB.FillRectangle((int)tempStart.X - 12, (int)tempStart.Y - 12, (int)tempEnd.X + 12, (int)tempEnd.Y + 12, Colors.Magenta);
                    ViewModel.RoiOverlayB.FillRectangle((int)tempStart.X, (int)tempStart.Y, (int)tempEnd.X, (int)tempEnd.Y, Color.FromArgb(0, 0, 0, 0));
                }
            });
        }

        private static Rectangle GetMinValidROIRect(double xDouble, double yDouble, double widthDouble, double heightDouble)
        {
            if (xDouble < 0.0 || yDouble < 0.0 || widthDouble < 0.0 || heightDouble < 0.0)
                throw new ArgumentOutOfRangeException();

            // Start is floored and size ceiled so the integer rectangle covers the fractional
            // selection: x 10.7 with width 5.2 becomes 10 and 6.
            int xOut = (int)Math.Floor(xDouble);
            int yOut = (int)Math.Floor(yDouble);
            int widthOut = (int)Math.Ceiling(widthDouble);
            int heightOut = (int)Math.Ceiling(heightDouble);

            // Both edges are clamped to the 1248 by 1082 sensor, the same bounds the camera setting
            // is reset to after the read-back.
            int xMin = Math.Min(xOut, CameraDevice.Sensor.Width);
            // xMax and yMax are right and bottom edges here, not widths.
            int yMin = Math.Min(yOut, CameraDevice.Sensor.Height);
            int xMax = Math.Min(xMin + widthOut, CameraDevice.Sensor.Width);
            int yMax = Math.Min(yMin + heightOut, CameraDevice.Sensor.Height);
            // Y is capped at the last row, 1081, and the bottom edge is kept at least one row below
            // it, so the height is never zero.
            yMin = Math.Min(yMin, CameraDevice.Sensor.Height - 1);
            yMax = Math.Max(yMax, yMin + 1);

            // Only the Y results are written back at this point; X is reshaped below.
            yOut = yMin;
            heightOut = yMax - yMin;

            // These three steps make the span always include columns 416 through 864 and be at
            // least 480 wide before rounding. Trace with a sensor at least 864 wide: x 100.4, y
            // 50.2, w 200.5, h 30.1 gives x 96, y 50, width 768 (864 minus 96), height 31. Input
            // (0, 0, 0, 0), as after Cancel, gives (0, 0, 864, 1).
            xMin = Math.Min(xMin, 416);
            xMax = Math.Max(xMax, 864);
            xMin = Math.Min(xMin, xMax - 480);
            // X is rounded down to a multiple of 32, for example 100 becomes 96, and the width is
            // measured from there.
            xOut = xMin / 32 * 32;
            widthOut = xMax - xOut;
            // Width is rounded up to the next multiple of 96, for example 768 is kept and 770
            // becomes 864. Where that would pass 1248, X moves left to keep the region on the
            // sensor.
            widthOut = widthOut / 96 * 96 + (widthOut % 96 != 0 ? 96 : 0);
            xOut = Math.Min(xOut, CameraDevice.Sensor.Width - widthOut);

            return new Rectangle(xOut, yOut, widthOut, heightOut);
        }

        //Roi workz
        private void CameraARoiOverlay_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // While ViewModel.Freeze is set no new drag can start; Apply and Cancel both clear it.
            if (ViewModel.Freeze)
            {
                return;
            }
            //Magnification
            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                // Converts screen units to bitmap pixels. For a 1000-pixel bitmap shown 500 units
                // wide, the ratio is 2, so a click at X 120 is stored as 240.
                double widthRatio = ViewModel.RoiOverlayA.PixelWidth / RoiOverlayA.ActualWidth;
                double heightRatio = ViewModel.RoiOverlayA.PixelHeight / RoiOverlayA.ActualHeight;
                // Clearing drawingB makes the timer and the B handlers ignore camera B during this
                // drag.
                drawingA = true;
                drawingB = false;
                isMouseDown = true;
                startPointA = e.GetPosition(RoiOverlayA);
                startPointA = new Point(startPointA.X * widthRatio, startPointA.Y * heightRatio);
                CoordsPopup.IsOpen = true;
                timer.Start();
                // The overlay keeps the mouse, so the button's release reaches it wherever it is.
                RoiOverlayA.CaptureMouse();
            }
        }

        private void CameraARoiOverlay_OnMouseMove(object sender, MouseEventArgs e)
        {
            //Magnification
            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                // Moves are ignored unless this overlay began the drag and the left button is
                // still held.
                if (isMouseDown && drawingA && e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    double widthRatio = ViewModel.RoiOverlayA.PixelWidth / RoiOverlayA.ActualWidth;
                    double heightRatio = ViewModel.RoiOverlayA.PixelHeight / RoiOverlayA.ActualHeight;
                    currentPointA = e.GetPosition(RoiOverlayA);
                    // Outside the overlay the position is cut off at its left and top edges.
                    currentPointA = new Point(Math.Max(0, currentPointA.X * widthRatio), Math.Max(0, currentPointA.Y * heightRatio));

                    double width = currentPointA.X - startPointA.X;
                    if (width < 0)
                        width *= -1;
                    if (width > CameraDevice.Sensor.Width)
                    {
                        currentPointA.X = CameraDevice.Sensor.Width - startPointA.X;
                    }

                    // W and H are current minus start, before any reordering, so they show
                    // negative while dragging up or left.
                    CoordsText.Text = "X: " + startPointA.X.ToString("0.00") + " Y: " + startPointA.Y.ToString("0.00") +
                                        "\nW: " + (currentPointA.X - startPointA.X).ToString("0.00") + " H: " + (currentPointA.Y - startPointA.Y).ToString("0.00");
                    // Grid coordinates place the popup 45 units right of and 25 below the pointer.
                    CoordsPopup.HorizontalOffset = e.GetPosition(CameraPairGrid).X + 45;
                    CoordsPopup.VerticalOffset = e.GetPosition(CameraPairGrid).Y + 25;
                }
            }
        }

        private void CameraARoiOverlay_OnMouseUp(object sender, MouseEventArgs e)
        {
            // The drawingA check keeps a release that did not end a drag started on A from doing
            // anything.
            if ((Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None) && drawingA)
            {
                drawingA = false;
                drawingB = false;
                isMouseDown = false;
                timer.Stop();
                RoiOverlayA.ReleaseMouseCapture();

                // After these swaps start is the top-left and current the bottom-right. This gives
                // GetMinValidROIRect non-negative sizes, which it requires, and leaves ordered
                // points for the Apply button.
                if (currentPointA.X < startPointA.X)
                {
                    Point tempCurrentPoint = currentPointA;
                    currentPointA.X = startPointA.X;
                    startPointA.X = tempCurrentPoint.X;
                }

                if (currentPointA.Y < startPointA.Y)
                {
                    Point tempCurrentPoint = currentPointA;
                    currentPointA.Y = startPointA.Y;
                    startPointA.Y = tempCurrentPoint.Y;
                }

                // Computed on the UI thread and captured by the background task below.
                Rectangle minCircRect = GetMinValidROIRect(
                    startPointA.X,
                    startPointA.Y,
                    currentPointA.X - startPointA.X,
                    currentPointA.Y - startPointA.Y);

                // Current is the larger corner after the swap, so this is false only when both
                // points lie on the left or top edge, such as a click at the origin with no move.
                // The camera round-trip below still runs.
                if (currentPointA.X > 0 && currentPointA.Y > 0)
                {
                    // Dims the whole overlay at half alpha. A dark-magenta frame is drawn next,
                    // and the transparent inner fill leaves the selection undimmed.
                    ViewModel.RoiOverlayA.FillRectangle(0, 0, 2000, 2000, Color.FromArgb(128, 0, 0, 0));
                    ViewModel.RoiOverlayA.FillRectangle((int)startPointA.X - 12, (int)startPointA.Y - 12, (int)currentPointA.X + 12, (int)currentPointA.Y + 12, Colors.DarkMagenta);
                    ViewModel.RoiOverlayA.FillRectangle((int)startPointA.X, (int)startPointA.Y, (int)currentPointA.X, (int)currentPointA.Y,
                        Color.FromArgb(0, 0, 0, 0));
                    ViewModel.RoiAApplyButtonEnabled = true;
                    ViewModel.RoiAClearButtonEnabled = true;
                    ROIVisibilityMaster.Visibility = Visibility.Visible;
                    CoordsPopup.IsOpen = false;
                }

                // Show ROI corrected for 32* width selection
                Task.Factory.StartNew(() =>
                {
                    // Runs off the UI thread so the 100 ms waits do not block input, and each
                    // settings access is dispatched back. The order matters: write the snapped
                    // rectangle, read back what the settings now hold, then restore the full
                    // sensor. The last step shows the read-back region.
                    Rectangle CorrectedFrameSizeA = new Rectangle();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.CameraPair.CameraA.CameraSettings.Roi = minCircRect;
                    });
                    Task.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CorrectedFrameSizeA = new Rectangle(ViewModel.CameraPair.CameraA.CameraSettings.Roi.X, ViewModel.CameraPair.CameraA.CameraSettings.Roi.Y,
                            ViewModel.CameraPair.CameraA.CameraSettings.Roi.Width, ViewModel.CameraPair.CameraA.CameraSettings.Roi.Height);
                    });
                    Task.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.CameraPair.CameraA.CameraSettings.Roi = CameraDevice.Sensor;
                    });
                    Task.Delay(100).Wait();

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Draws a 6-pixel yellow-green frame around the read-back rectangle,
                        // converting its X, Y, width and height to the corner pairs FillRectangle
                        // expects.
                        ViewModel.RoiOverlayA.FillRectangle(CorrectedFrameSizeA.X - 6, CorrectedFrameSizeA.Y - 6, CorrectedFrameSizeA.X + CorrectedFrameSizeA.Width + 6,
                            CorrectedFrameSizeA.Y + CorrectedFrameSizeA.Height + 6, Color.FromArgb(255, 202, 219, 62));
                        ViewModel.RoiOverlayA.FillRectangle(CorrectedFrameSizeA.X, CorrectedFrameSizeA.Y, CorrectedFrameSizeA.X + CorrectedFrameSizeA.Width, CorrectedFrameSizeA.Y + CorrectedFrameSizeA.Height,
                            Color.FromArgb(0, 0, 0, 0));
                    });
                });

            }
        }

        /// <summary>
        /// Mirrors the camera A handler, using B's overlay and points.
        /// </summary>
        private void CameraBRoiOverlay_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Freeze)
            {
                return;
            }
            //Magnification
            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                double widthRatio = ViewModel.RoiOverlayB.PixelWidth / RoiOverlayB.ActualWidth;
                double heightRatio = ViewModel.RoiOverlayB.PixelHeight / RoiOverlayB.ActualHeight;
                drawingB = true;
                drawingA = false;
                isMouseDown = true;
                startPointB = e.GetPosition(RoiOverlayB);
                startPointB = new Point(startPointB.X * widthRatio, startPointB.Y * heightRatio);
                CoordsPopup.IsOpen = true;
                timer.Start();
                RoiOverlayB.CaptureMouse();
            }
        }

        /// <summary>
        /// Same as camera A's move handler, applied to B's points.
        /// </summary>
        private void CameraBRoiOverlay_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None)
            {
                if (isMouseDown && drawingB && e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    double widthRatio = ViewModel.RoiOverlayB.PixelWidth / RoiOverlayB.ActualWidth;
                    double heightRatio = ViewModel.RoiOverlayB.PixelHeight / RoiOverlayB.ActualHeight;
                    currentPointB = e.GetPosition(RoiOverlayB);
                    currentPointB = new Point(Math.Max(0, currentPointB.X * widthRatio), Math.Max(0, currentPointB.Y * heightRatio));

                    double width = currentPointB.X - startPointB.X;
                    if (width < 0)
                        width *= -1;

                    if (width > CameraDevice.Sensor.Width)
                    {
                        currentPointB.X = CameraDevice.Sensor.Width - startPointB.X;
                    }


                    CoordsText.Text = "X: " + startPointB.X.ToString("0.00") + " Y: " + startPointB.Y.ToString("0.00") +
                                        "\nW: " + (currentPointB.X - startPointB.X).ToString("0.00") + " H: " + (currentPointB.Y - startPointB.Y).ToString("0.00");
                    CoordsPopup.HorizontalOffset = e.GetPosition(CameraPairGrid).X + 45;
                    CoordsPopup.VerticalOffset = e.GetPosition(CameraPairGrid).Y + 25;
                }
            }
        }

        /// <summary>
        /// Same steps as camera A's release, except the final frame is Magenta rather than
        /// DarkMagenta.
        /// </summary>
        private void CameraBRoiOverlay_OnMouseUp(object sender, MouseEventArgs e)
        {
            if ((Type == CameraPairViewType.CameraVerify || Type == CameraPairViewType.None) && drawingB)
            {
                drawingB = false;
                drawingA = false;
                isMouseDown = false;
                timer.Stop();
                RoiOverlayB.ReleaseMouseCapture();

                if (currentPointB.X < startPointB.X)
                {
                    Point tempCurrentPoint = currentPointB;
                    currentPointB.X = startPointB.X;
                    startPointB.X = tempCurrentPoint.X;
                }

                if (currentPointB.Y < startPointB.Y)
                {
                    Point tempCurrentPoint = currentPointB;
                    currentPointB.Y = startPointB.Y;
                    startPointB.Y = tempCurrentPoint.Y;
                }

                Rectangle minCircRect = GetMinValidROIRect(
                    startPointB.X,
                    startPointB.Y,
                    currentPointB.X - startPointB.X,
                    currentPointB.Y - startPointB.Y);

                if (currentPointB.X > 0 && currentPointB.Y > 0)
                {
                    ViewModel.RoiOverlayB.FillRectangle(0, 0, 2000, 2000, Color.FromArgb(128, 0, 0, 0));
                    ViewModel.RoiOverlayB.FillRectangle((int)startPointB.X - 12, (int)startPointB.Y - 12, (int)currentPointB.X + 12, (int)currentPointB.Y + 12, Colors.Magenta);
                    ViewModel.RoiOverlayB.FillRectangle((int)startPointB.X, (int)startPointB.Y, (int)currentPointB.X, (int)currentPointB.Y,
                        Color.FromArgb(0, 0, 0, 0));
                    ViewModel.RoiBApplyButtonEnabled = true;
                    ViewModel.RoiBClearButtonEnabled = true;
                    ROIVisibilityMaster.Visibility = Visibility.Visible;
                    CoordsPopup.IsOpen = false;
                }

                Task.Factory.StartNew(() =>
                {
                    Rectangle CorrectedFrameSizeB = new Rectangle();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.CameraPair.CameraB.CameraSettings.Roi = minCircRect;
                    });
                    Task.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CorrectedFrameSizeB = new Rectangle(ViewModel.CameraPair.CameraB.CameraSettings.Roi.X, ViewModel.CameraPair.CameraB.CameraSettings.Roi.Y,
                            ViewModel.CameraPair.CameraB.CameraSettings.Roi.Width, ViewModel.CameraPair.CameraB.CameraSettings.Roi.Height);
                    });
                    Task.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.CameraPair.CameraB.CameraSettings.Roi = CameraDevice.Sensor;
                    });
                    Task.Delay(100).Wait();

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ViewModel.RoiOverlayB.FillRectangle(CorrectedFrameSizeB.X - 6, CorrectedFrameSizeB.Y - 6, CorrectedFrameSizeB.X + CorrectedFrameSizeB.Width + 6,
                            CorrectedFrameSizeB.Y + CorrectedFrameSizeB.Height + 6, Color.FromArgb(255, 202, 219, 62));
                        ViewModel.RoiOverlayB.FillRectangle(CorrectedFrameSizeB.X, CorrectedFrameSizeB.Y, CorrectedFrameSizeB.X + CorrectedFrameSizeB.Width, CorrectedFrameSizeB.Y + CorrectedFrameSizeB.Height,
                            Color.FromArgb(0, 0, 0, 0));
                    });
                });
            }
        }

        /// <summary>
        /// Recomputes the rectangle from the points left by the last release, so it matches the one
        /// drawn then. FindResource throws if NewEZMColor is not in scope, and the cast requires
        /// that resource to be a SolidColorBrush.
        /// </summary>
        private void ROIAApplyButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Freeze = false;
            var tempEZMColor = (SolidColorBrush)FindResource("NewEZMColor");
            
            Rectangle minCircRect = GetMinValidROIRect(
                startPointA.X,
                startPointA.Y,
                currentPointA.X - startPointA.X,
                currentPointA.Y - startPointA.Y);
            // The string selects the camera inside the view model.
            ViewModel.ApplyROI("A", minCircRect, tempEZMColor.Color);
        }

        /// <summary>
        /// Resetting both points to the origin means a later Apply with no new drag computes
        /// GetMinValidROIRect(0, 0, 0, 0).
        /// </summary>
        private void ROIACancelButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Freeze = false;
            startPointA = new Point();
            currentPointA = new Point();
            ViewModel.ClearROI("A");
        }

        /// <summary>
        /// Same as Apply for camera A, using B's points.
        /// </summary>
        private void ROIBApplyButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Freeze = false;
            var tempEZMColor = (SolidColorBrush)FindResource("NewEZMColor");

            Rectangle minCircRect = GetMinValidROIRect(
                startPointB.X,
                startPointB.Y,
                currentPointB.X - startPointB.X,
                currentPointB.Y - startPointB.Y);
            ViewModel.ApplyROI("B", minCircRect, tempEZMColor.Color);
        }

        /// <summary>
        /// Same as Cancel for camera A, for B.
        /// </summary>
        private void ROIBCancelButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Freeze = false;
            startPointB = new Point();
            currentPointB = new Point();
            ViewModel.ClearROI("B");
        }

        private void CameraACalibrationOverlay_OnMouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void CameraACalibrationOverlay_OnMouseMove(object sender, MouseEventArgs e)
        {

        }

        private void CameraACalibrationOverlay_OnMouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void CameraBCalibrationOverlay_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void CameraBCalibrationOverlay_OnMouseMove(object sender, MouseEventArgs e)
        {

        }

        private void CameraBCalibrationOverlay_OnMouseUp(object sender, MouseButtonEventArgs e)
        {

        }

        private void CalibrateTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            
        }

        private void CameraPairView_OnLoaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {          
           
        }

        private void ExposureA_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void ExposureB_OnClick(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The view model comes from the grid's DataContext, not the control's own. It is null when
        /// that context is unset, and the cast throws if it holds another type.
        /// </summary>
        private CameraPairPreviewViewModel ViewModel => CameraPairGrid.DataContext == null ? null : (CameraPairPreviewViewModel)CameraPairGrid.DataContext;
    }
}
