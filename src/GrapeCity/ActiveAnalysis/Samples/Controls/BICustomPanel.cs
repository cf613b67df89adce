/*
 * Paints a container control as an outer border, an optional inner border and a two-colour
 * gradient fill whose corners can be rounded. Property setters store appearance values in private
 * fields and call Invalidate. The two width setters also call PerformLayout, because
 * DisplayRectangle subtracts both widths from the area that child controls are laid out in.
 * OnPaintBackground does all the drawing: it strokes the outer border, shrinks the rectangle, then
 * asks GetPath for a rounded or square outline, and GetPath uses GetAdjustedCurvature to keep each
 * corner arc inside that rectangle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GrapeCity.ActiveAnalysis.Samples.Controls
{
    [Serializable]
    public sealed class BICustomPanel : Control
    {
        #region 字段
        /// <summary>
        /// Width in pixels of the outer band; DisplayRectangle and OnPaintBackground both inset by
        /// it.
        /// </summary>
        private int _borderWidth = 4;
        private Color _borderColor = Color.FromKnownColor(KnownColor.Control);
        private int _innerBorderWidth = 4;
        private Color _innerBorderColor = Color.FromKnownColor(KnownColor.Control);

        private Color _backColor1 = System.Drawing.SystemColors.Window;
        private Color _backColor2 = System.Drawing.SystemColors.Window;
        private LinearGradientMode _gradientMode;
        /// <summary>
        /// Corner radius in pixels, kept within 0..20 by the Curvature setter; 0 gives square
        /// corners, and the value also widens the outer border pen in OnPaintBackground.
        /// </summary>
        private int _curvature;
        /// <summary>
        /// Flags choosing which corners GetPath rounds; None turns rounding off whatever _curvature
        /// holds.
        /// </summary>
        private CornerCurveMode _curveMode = CornerCurveMode.All;
        #endregion

        #region 属性
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get { return this._backColor1; }
            // The base BackColor storage is not used: the value lives in _backColor1 as the
            // gradient start colour, so this setter repaints and raises BackColorChanged itself.
            set { this._backColor1 = value; Invalidate(); OnBackColorChanged(EventArgs.Empty); }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Window")]
        public Color BackColor2
        {
            get { return this._backColor2; }
            set { this._backColor2 = value; Invalidate(); }
        }
        [Category("Appearance")]
        public LinearGradientMode GradientMode
        {
            get { return this._gradientMode; }
            set
            {
                if (this._gradientMode != value)
                {
                    this._gradientMode = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(int), "0")]
        public int Curvature
        {
            get { return this._curvature; }
            set
            {
                // Values outside 0..20 throw rather than being clamped; for example, 25 raises
                // ArgumentException and leaves the old value in place.
                if ((value < 0) || (value > 20))
                    throw new ArgumentException("Not in valid range", "value");

                if (this._curvature != value)
                {
                    this._curvature = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(CornerCurveMode), "All")]
        public CornerCurveMode CurveMode
        {
            get { return this._curveMode; }
            set
            {
                if (this._curveMode != value)
                {
                    this._curveMode = value;
                    Invalidate();
                }
            }
        }

        [Category("Appearance"), Description("Color to draw border around the panel")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Clamps the radius to half the width and half the height, so opposite arcs can meet but
        /// not overlap. For curvature 20 on a 30x100 rectangle, the width check gives 15 and the
        /// height check keeps 15. Returns 0 when CurveMode is None.
        /// </summary>
        private int GetAdjustedCurvature(Size boundingSize)
        {
            int adjustedCurvature = 0;
            if (_curveMode != CornerCurveMode.None)
            {
                if (_curvature > boundingSize.Width / 2)
                {
                    adjustedCurvature = boundingSize.Width / 2;
                }
                else
                {
                    adjustedCurvature = _curvature;
                }
                if (adjustedCurvature > boundingSize.Height / 2)
                {
                    adjustedCurvature = boundingSize.Height / 2;
                }
            }
            return adjustedCurvature;
        }

        [Category("Appearance"), Description("Border width, has different meaning for different border styles"), DefaultValue(4)]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                _borderWidth = value;
                Invalidate();
                // DisplayRectangle depends on this width, so docked or anchored children must be
                // laid out again, not only repainted.
                PerformLayout();
            }
        }

        [Category("Appearance"), Description("Color to draw inner border around the panel")]
        public Color InnerBorderColor
        {
            get { return _innerBorderColor; }
            set
            {
                _innerBorderColor = value;
                Invalidate();
            }
        }

        [Category("Appearance"),
        Description("Inner Border width, has different meaning for different border styles"),
        DefaultValue(4)]
        public int InnerBorderWidth
        {
            get { return _innerBorderWidth; }
            set
            {
                _innerBorderWidth = value;
                Invalidate();
                PerformLayout();
            }
        }
        #endregion

        #region 构造函数
        public BICustomPanel()
        {
            // UserPaint with AllPaintingInWmPaint routes background drawing through
            // OnPaintBackground during WM_PAINT. DoubleBuffer avoids flicker, and ResizeRedraw
            // repaints on every resize because the borders and arcs depend on Size.
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            TabStop = false;
        }
        #endregion

        #region Methods
        public override Rectangle DisplayRectangle
        {
            get
            {
                // Both borders are inset on every side; a 200x100 base rectangle with widths 4 and
                // 4 becomes 184x84, starting at (8, 8).
                int iTotalBorder = _borderWidth + _innerBorderWidth;
                Rectangle rect = base.DisplayRectangle;
                rect.Inflate(-iTotalBorder, -iTotalBorder);
                return rect;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle rectBackground = new Rectangle(Point.Empty, Size);

            if (_borderWidth + _curvature > 0)
            {
                // The pen is widened by _curvature, but the rectangle shrinks only by
                // _borderWidth. The extra band therefore lies under the fill and shows only in the
                // corners that the rounded path leaves unfilled. Inset alignment keeps the stroke
                // inside the control's bounds.
                using (Pen penBorder = new Pen(_borderColor, _borderWidth + _curvature))
                {
                    penBorder.Alignment = PenAlignment.Inset;
                    e.Graphics.DrawRectangle(penBorder, rectBackground);
                }

                rectBackground.Inflate(-_borderWidth, -_borderWidth);
            }

            if (_innerBorderWidth > 0)
            {
                // Anti-aliasing is set only on this branch, where arcs are drawn. The gradient
                // fill is limited to the path, and the inner border is inset along the same path.
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath path = GetPath(rectBackground))
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(
                        rectBackground, _backColor1, _backColor2, _gradientMode))
                    {
                        e.Graphics.FillPath(brush, path);
                    }
                    using (Pen penInnerBorder = new Pen(_innerBorderColor, _innerBorderWidth))
                    {
                        penInnerBorder.Alignment = PenAlignment.Inset;
                        e.Graphics.DrawPath(penInnerBorder, path);
                    }
                    rectBackground.Inflate(-_innerBorderWidth, -_innerBorderWidth);
                }
            }
            else
            {
                // Without an inner border the fill is a plain rectangle, so Curvature and
                // CurveMode give no visible rounding here.
                using (LinearGradientBrush brush = new LinearGradientBrush(
                   rectBackground, _backColor1, _backColor2, _gradientMode))
                {
                    e.Graphics.FillRectangle(brush, rectBackground);
                }
            }
        }

        /// <summary>
        /// Builds the closed outline used for both the fill and the inner border. A zero curvature,
        /// CurveMode None or a clamped radius of 0 gives a plain rectangle, and any exception while
        /// adding arcs also falls back to the rectangle.
        /// </summary>
        private GraphicsPath GetPath(Rectangle rect)
        {
            GraphicsPath gp = new GraphicsPath();
            if (_curvature == 0 || _curveMode == CornerCurveMode.None)
            {
                gp.AddRectangle(rect);
            }
            else
            {
                try
                {
                    int adjustedCurvature = GetAdjustedCurvature(rect.Size);
                    if (adjustedCurvature == 0)
                    {
                        gp.AddRectangle(rect);
                    }
                    else
                    {
                        // CornerCurveMode is tested as bit flags. A selected corner gets a
                        // diameter of twice the clamped radius (radius 8 gives a 16x16 arc box);
                        // an unselected one gets a 1-pixel arc that is in effect square.
                        Converter<CornerCurveMode, int> cornerDiameter = (mode) =>
                        {
                            return ((_curveMode & mode) != CornerCurveMode.None) ?
                                adjustedCurvature * 2 : 1;
                        };

                        // Arcs go clockwise from the top-right corner, starting at 270 degrees and
                        // each sweeping 90. CloseFigure joins the last arc back to the first, and
                        // the straight edges come from the lines between arcs.
                        int iXDim = cornerDiameter(CornerCurveMode.TopRight);
                        gp.AddArc(rect.Right - iXDim, rect.Y, iXDim, iXDim, 270, 90);
                        iXDim = cornerDiameter(CornerCurveMode.BottomRight);
                        gp.AddArc(rect.Right - iXDim, rect.Bottom - iXDim, iXDim, iXDim, 0, 90);
                        iXDim = cornerDiameter(CornerCurveMode.BottomLeft);
                        gp.AddArc(rect.X, rect.Bottom - iXDim, iXDim, iXDim, 90, 90);
                        iXDim = cornerDiameter(CornerCurveMode.TopLeft);
                        gp.AddArc(rect.X, rect.Y, iXDim, iXDim, 180, 90);

                        gp.CloseFigure();
                    }
                }
                catch (Exception)
                {
                    gp.AddRectangle(rect);
                }
            }
            return gp;
        }
        #endregion
    }
}
