/*
 * Checks how BICustomPanel paints, by rendering it with DrawToBitmap without a form and sampling
 * pixels. Every panel is 200 by 100, with a horizontal red-to-blue gradient, a lime outer border
 * and a yellow inner border. The colour of a sampled pixel therefore shows which layer covers that
 * point. One test puts the panel on a shown form instead, to count its repaint and change events.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GrapeCity.ActiveAnalysis.Samples.Controls;
using Xunit;

namespace LawOfficeUserInterface.Tests
{
    public class CustomPanelTests
    {
        private static Bitmap Pinta(BICustomPanel painel)
        {
            // The bitmap has the panel's size, so pixel coordinates are the same as panel
            // coordinates.
            var bitmap = new Bitmap(painel.Width, painel.Height);
            painel.DrawToBitmap(bitmap, new Rectangle(Point.Empty, painel.Size));
            return bitmap;
        }

        private static BICustomPanel Painel()
        {
            return new BICustomPanel
            {
                Size = new Size(200, 100),
                BackColor = Color.Red,
                BackColor2 = Color.Blue,
                GradientMode = LinearGradientMode.Horizontal,
                BorderColor = Color.Lime,
                InnerBorderColor = Color.Yellow,
            };
        }

        [Fact]
        public void PanelIsPaintedWithGradientAndBorders()
        {
            using (var painel = Painel())
            using (var bitmap = Pinta(painel))
            {
                // At mid-height, x 1 is on the outer border and x 5 on the inner one. x 12 and x
                // 187 fall in the gradient near its two ends, so they must be mostly red and
                // mostly blue.
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(1, 50).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), bitmap.GetPixel(5, 50).ToArgb());
                var esquerda = bitmap.GetPixel(12, 50);
                var direita = bitmap.GetPixel(187, 50);
                Assert.True(esquerda.R > 200 && esquerda.B < 40, esquerda.ToString());
                Assert.True(direita.B > 200 && direita.R < 40, direita.ToString());
                // Curvature refuses 21 and -1 with ArgumentException, while the corner test sets
                // 20 without error.
                Assert.Throws<ArgumentException>(() => painel.Curvature = 21);
                Assert.Throws<ArgumentException>(() => painel.Curvature = -1);
            }
        }

        [Theory]
        [InlineData(CornerCurveMode.All, true, true)]
        [InlineData(CornerCurveMode.TopLeft, true, false)]
        [InlineData(CornerCurveMode.BottomRight, false, true)]
        [InlineData(CornerCurveMode.None, false, false)]
        public void CurvedCornersShowTheBorderColour(CornerCurveMode modo, bool topoEsquerdo, bool baseDireita)
        {
            using (var painel = Painel())
            {
                painel.Curvature = 20;
                painel.CurveMode = modo;
                using (var bitmap = Pinta(painel))
                {
                    // (6, 6) and (193, 93) lie 6 pixels in from the top-left and bottom-right
                    // corners. These points are lime only when that corner is curved. The straight
                    // left edge stays lime in every mode.
                    Assert.Equal(topoEsquerdo, bitmap.GetPixel(6, 6).ToArgb() == Color.Lime.ToArgb());
                    Assert.Equal(baseDireita, bitmap.GetPixel(193, 93).ToArgb() == Color.Lime.ToArgb());
                    Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(1, 50).ToArgb());
                }
            }
        }

        [Fact]
        public void ColoursSetAtRunTimeRepaintThePanel()
        {
            using (var form = new System.Windows.Forms.Form())
            using (var painel = Painel())
            {
                form.Controls.Add(painel);
                form.Show();
                int invalidados = 0, mudancas = 0;
                // Setting BackColor2 must invalidate the panel exactly once. Setting BackColor
                // must raise BackColorChanged exactly once.
                painel.Invalidated += (s, e) => invalidados++;
                painel.BackColorChanged += (s, e) => mudancas++;
                painel.BackColor2 = Color.White;
                Assert.Equal(1, invalidados);
                painel.BackColor = Color.Green;
                Assert.Equal(1, mudancas);
            }
        }

        [Fact]
        public void WithoutInnerBorderTheGradientFillsInsideTheBorder()
        {
            using (var painel = Painel())
            {
                painel.InnerBorderWidth = 0;
                painel.GradientMode = LinearGradientMode.Vertical;
                using (var bitmap = Pinta(painel))
                {
                    // With no inner border, the vertical gradient starts right inside the lime
                    // border: y 5 is already red and y 94 is blue.
                    Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(100, 1).ToArgb());
                    Assert.True(bitmap.GetPixel(100, 5).R > 200);
                    Assert.True(bitmap.GetPixel(100, 94).B > 200);
                }
            }
        }
    }
}
