/*
 * A docking-panel user control that shows a list view with a column of character buttons beside it
 * and an optional preview view, placed below the list or to its right. InitializeComponent builds
 * one static group that holds a list-plus-filter group and the preview panel. The View and Preview
 * setters place the supplied controls into those panels' inner containers, hide their command-bar
 * rebars and attach popup-menu handlers. Resizing the filter panel rebuilds its buttons, and a
 * button click passes its characters to the view as an ICharFinder. The paint handlers draw
 * one-pixel separator lines and adjust the list padding according to the current orientation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using LawOfficeUserInterface.Helpers;
using static LawOfficeUICommon.Interfaces.Principal;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Tab;

namespace LawOfficeUserInterface.Templates
{
    /// <summary>
    /// Template for Views with on the left side a list with charfilter on it
    /// and on the right hand side a preview window.
    /// This preview can be located underneath or to the right of the list itself.
    /// </summary>
    public class ViewTemplate : UserControl
    {
        UIPanel uiPanel3;
        UIPanelInnerContainer uiPanel3Container;
        UIPanel uiPanel4;
        UIPanelInnerContainer uiPanel4Container;
        UIPanelGroup uiPanViewPreviewTemplate;
        UIPanel uiPanPreview;
        UIPanelInnerContainer uiPanPreviewContainer;
        UIPanelManager uiPanelManager;
        UIPanelGroup uiPanListAndCharFilter;
        UIPanel uiPanList;
        UIPanelInnerContainer uiPanListContainer;
        UIPanel uiPanCharFilter;
        UIPanelInnerContainer uiPanCharFilterContainer;
        /// <summary>
        /// required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private IView _View;
        private IView _Preview;

        /// <summary>
        /// Filter labels in button order: the first entry stands for all digits and is expanded in
        /// btnCharFinder_Click, and the 26 letters may be grouped several to a button when there is
        /// too little height.
        /// </summary>
        private string[] C_CharsToFilter = new string[] { "123", "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };
        /// <summary>
        /// Each button slot takes bHeight + bMargin = 20 pixels of height, so the panel height
        /// decides how many buttons fit.
        /// </summary>
        private int bHeight = 16; //charfinder button
        private int bWidth =  32; //charfinder button
        private int bMargin = 4;  //margin of charfinder

        public ViewTemplate()
        {
            InitializeComponent();
            
            // Both panels start closed. _Preview is still null here, so hiding the preview leaves
            // the Preview setter with nothing to do.
            PreviewVisible = false;
            CharFinderEnabled = false;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.uiPanelManager = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiPanViewPreviewTemplate = new Janus.Windows.UI.Dock.UIPanelGroup();
            this.uiPanListAndCharFilter = new Janus.Windows.UI.Dock.UIPanelGroup();
            this.uiPanList = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanListContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiPanCharFilter = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanCharFilterContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiPanPreview = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanPreviewContainer = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiPanel3 = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanel3Container = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiPanel4 = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanel4Container = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanViewPreviewTemplate)).BeginInit();
            this.uiPanViewPreviewTemplate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanListAndCharFilter)).BeginInit();
            this.uiPanListAndCharFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanList)).BeginInit();
            this.uiPanList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanCharFilter)).BeginInit();
            this.uiPanCharFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanPreview)).BeginInit();
            this.uiPanPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanel3)).BeginInit();
            this.uiPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanel4)).BeginInit();
            this.uiPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiPanelManager
            // 
            this.uiPanelManager.ContainerControl = this;
            this.uiPanelManager.DefaultPanelSettings.CaptionVisible = false;
            this.uiPanelManager.DefaultPanelSettings.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.ContainerPanel;
            this.uiPanelManager.PanelPadding.Bottom = 0;
            this.uiPanelManager.PanelPadding.Left = 0;
            this.uiPanelManager.PanelPadding.Right = 0;
            this.uiPanelManager.PanelPadding.Top = 0;
            this.uiPanelManager.SplitterSize = 3;
            // 
            // uiPanViewPreviewTemplate
            // 
            this.uiPanViewPreviewTemplate.Id = new System.Guid("dadbd9e1-dedc-4922-ab16-83f52e44faab");
            this.uiPanViewPreviewTemplate.StaticGroup = true;
            // 
            // uiPanListAndCharFilter
            // 
            this.uiPanListAndCharFilter.Id = new System.Guid("bcc74f72-6712-4478-9310-d58a48be619a");
            this.uiPanListAndCharFilter.StaticGroup = true;
            // 
            // uiPanList
            // 
            this.uiPanList.Id = new System.Guid("71530de5-51d0-446d-8dfb-5de87cd798b2");
            this.uiPanListAndCharFilter.Panels.Add(this.uiPanList);
            // 
            // uiPanCharFilter
            // 
            this.uiPanCharFilter.Id = new System.Guid("e87f1dbe-a672-4bfb-9b31-7f6c8f5ac6b5");
            this.uiPanListAndCharFilter.Panels.Add(this.uiPanCharFilter);
            this.uiPanViewPreviewTemplate.Panels.Add(this.uiPanListAndCharFilter);
            // 
            // uiPanPreview
            // 
            this.uiPanPreview.Id = new System.Guid("de991a8f-d3a7-4e72-9457-c2aafbae02c7");
            this.uiPanViewPreviewTemplate.Panels.Add(this.uiPanPreview);
            this.uiPanelManager.Panels.Add(this.uiPanViewPreviewTemplate);
            // 
            // Design Time Panel Info:
            // 
            this.uiPanelManager.BeginPanelInfo();
            this.uiPanelManager.AddDockPanelInfo(new System.Guid("dadbd9e1-dedc-4922-ab16-83f52e44faab"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, Janus.Windows.UI.Dock.PanelDockStyle.Fill, true, new System.Drawing.Size(472, 424), true);
            this.uiPanelManager.AddDockPanelInfo(new System.Guid("bcc74f72-6712-4478-9310-d58a48be619a"), new System.Guid("dadbd9e1-dedc-4922-ab16-83f52e44faab"), Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles, true, 209, true);
            this.uiPanelManager.AddDockPanelInfo(new System.Guid("71530de5-51d0-446d-8dfb-5de87cd798b2"), new System.Guid("bcc74f72-6712-4478-9310-d58a48be619a"), 429, true);
            this.uiPanelManager.AddDockPanelInfo(new System.Guid("e87f1dbe-a672-4bfb-9b31-7f6c8f5ac6b5"), new System.Guid("bcc74f72-6712-4478-9310-d58a48be619a"), 40, true);
            this.uiPanelManager.AddDockPanelInfo(new System.Guid("de991a8f-d3a7-4e72-9457-c2aafbae02c7"), new System.Guid("dadbd9e1-dedc-4922-ab16-83f52e44faab"), 212, true);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("dadbd9e1-dedc-4922-ab16-83f52e44faab"), Janus.Windows.UI.Dock.PanelGroupStyle.HorizontalTiles, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("febce8c6-fa3e-461b-908b-341998fcd618"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("d037fba3-b119-45ac-ae42-6ba591ea120a"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("de991a8f-d3a7-4e72-9457-c2aafbae02c7"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("bcc74f72-6712-4478-9310-d58a48be619a"), Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles, true, new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("71530de5-51d0-446d-8dfb-5de87cd798b2"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.AddFloatingPanelInfo(new System.Guid("e87f1dbe-a672-4bfb-9b31-7f6c8f5ac6b5"), new System.Drawing.Point(-1, -1), new System.Drawing.Size(-1, -1), false);
            this.uiPanelManager.EndPanelInfo();
            // 
            // uiPanViewPreviewTemplate
            // 
            this.uiPanViewPreviewTemplate.Location = new System.Drawing.Point(0, 0);
            this.uiPanViewPreviewTemplate.Name = "uiPanViewPreviewTemplate";
            this.uiPanViewPreviewTemplate.Size = new System.Drawing.Size(472, 424);
            this.uiPanViewPreviewTemplate.TabIndex = 4;
            this.uiPanViewPreviewTemplate.Paint += new System.Windows.Forms.PaintEventHandler(this.uiPanViewPreviewTemplate_Paint);
            // 
            // uiPanListAndCharFilter
            // 
            this.uiPanListAndCharFilter.GroupStyle = Janus.Windows.UI.Dock.PanelGroupStyle.VerticalTiles;
            this.uiPanListAndCharFilter.Location = new System.Drawing.Point(0, 0);
            this.uiPanListAndCharFilter.Name = "uiPanListAndCharFilter";
            this.uiPanListAndCharFilter.Size = new System.Drawing.Size(472, 209);
            this.uiPanListAndCharFilter.TabIndex = 4;
            this.uiPanListAndCharFilter.Text = "List And CharFilter";
            // 
            // uiPanList
            // 
            this.uiPanList.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanList.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.UseFormatStyle;
            this.uiPanList.InnerContainer = this.uiPanListContainer;
            this.uiPanList.InnerContainerFormatStyle.BackColor = System.Drawing.Color.FromArgb(0, 45, 150);
            this.uiPanList.Location = new System.Drawing.Point(0, 0);
            this.uiPanList.Name = "uiPanList";
            this.uiPanList.Size = new System.Drawing.Size(429, 209);
            this.uiPanList.TabIndex = 4;
            this.uiPanList.Text = "List";
            // 
            // uiPanListContainer
            // 
            this.uiPanListContainer.Location = new System.Drawing.Point(0, 0);
            this.uiPanListContainer.Name = "uiPanListContainer";
            this.uiPanListContainer.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.uiPanListContainer.Size = new System.Drawing.Size(429, 209);
            this.uiPanListContainer.TabIndex = 0;
            // 
            // uiPanCharFilter
            // 
            this.uiPanCharFilter.AllowResize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanCharFilter.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanCharFilter.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.Window;
            this.uiPanCharFilter.InnerContainer = this.uiPanCharFilterContainer;
            this.uiPanCharFilter.Location = new System.Drawing.Point(432, 0);
            this.uiPanCharFilter.MaximumSize = new System.Drawing.Size(40, -1);
            this.uiPanCharFilter.Name = "uiPanCharFilter";
            this.uiPanCharFilter.Size = new System.Drawing.Size(40, 209);
            this.uiPanCharFilter.TabIndex = 4;
            this.uiPanCharFilter.Text = "CharFilter";
            this.uiPanCharFilter.Resize += new System.EventHandler(this.uiPanCharFilter_Resize);
            // 
            // uiPanCharFilterContainer
            // 
            this.uiPanCharFilterContainer.Location = new System.Drawing.Point(0, 0);
            this.uiPanCharFilterContainer.Name = "uiPanCharFilterContainer";
            this.uiPanCharFilterContainer.Size = new System.Drawing.Size(40, 209);
            this.uiPanCharFilterContainer.TabIndex = 0;
            this.uiPanCharFilterContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.uiPanCharFilterContainer_Paint);
            // 
            // uiPanPreview
            // 
            this.uiPanPreview.BorderPanel = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanPreview.InnerAreaStyle = Janus.Windows.UI.Dock.PanelInnerAreaStyle.Window;
            this.uiPanPreview.InnerContainer = this.uiPanPreviewContainer;
            this.uiPanPreview.Location = new System.Drawing.Point(0, 212);
            this.uiPanPreview.Name = "uiPanPreview";
            this.uiPanPreview.Size = new System.Drawing.Size(472, 212);
            this.uiPanPreview.TabIndex = 4;
            // 
            // uiPanPreviewContainer
            // 
            this.uiPanPreviewContainer.Location = new System.Drawing.Point(0, 0);
            this.uiPanPreviewContainer.Name = "uiPanPreviewContainer";
            this.uiPanPreviewContainer.Padding = new System.Windows.Forms.Padding(8);
            this.uiPanPreviewContainer.Size = new System.Drawing.Size(472, 212);
            this.uiPanPreviewContainer.TabIndex = 0;
            this.uiPanPreviewContainer.Paint += new System.Windows.Forms.PaintEventHandler(this.uiPanPreviewContainer_Paint);
            // 
            // uiPanel3
            // 
            this.uiPanel3.InnerContainer = this.uiPanel3Container;
            this.uiPanel3.Location = new System.Drawing.Point(0, 0);
            this.uiPanel3.Name = "uiPanel3";
            this.uiPanel3.Size = new System.Drawing.Size(466, 188);
            this.uiPanel3.TabIndex = 4;
            this.uiPanel3.Text = "Panel 3";
            // 
            // uiPanel3Container
            // 
            this.uiPanel3Container.Location = new System.Drawing.Point(0, 0);
            this.uiPanel3Container.Name = "uiPanel3Container";
            this.uiPanel3Container.Size = new System.Drawing.Size(466, 188);
            this.uiPanel3Container.TabIndex = 0;
            // 
            // uiPanel4
            // 
            this.uiPanel4.InnerContainer = this.uiPanel4Container;
            this.uiPanel4.Location = new System.Drawing.Point(0, 0);
            this.uiPanel4.Name = "uiPanel4";
            this.uiPanel4.Size = new System.Drawing.Size(466, 188);
            this.uiPanel4.TabIndex = 4;
            this.uiPanel4.Text = "Panel 4";
            // 
            // uiPanel4Container
            // 
            this.uiPanel4Container.Location = new System.Drawing.Point(0, 0);
            this.uiPanel4Container.Name = "uiPanel4Container";
            this.uiPanel4Container.Size = new System.Drawing.Size(466, 188);
            this.uiPanel4Container.TabIndex = 0;
            // 
            // ViewTemplate
            // 
            this.Controls.Add(this.uiPanViewPreviewTemplate);
            this.Name = "ViewTemplate";
            this.Size = new System.Drawing.Size(472, 424);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanViewPreviewTemplate)).EndInit();
            this.uiPanViewPreviewTemplate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanListAndCharFilter)).EndInit();
            this.uiPanListAndCharFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanList)).EndInit();
            this.uiPanList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanCharFilter)).EndInit();
            this.uiPanCharFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanPreview)).EndInit();
            this.uiPanPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanel3)).EndInit();
            this.uiPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanel4)).EndInit();
            this.uiPanel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

      #endregion

        /// <summary>
        /// Rebuilds every filter button from scratch whenever the filter panel changes size; while
        /// the panel is closed, the old buttons are left as they are.
        /// </summary>
        private void uiPanCharFilter_Resize(object sender, EventArgs e)
        {
            //redraw all buttons so they are nicely size according to whether or not the preview window is visible
            if (!uiPanCharFilter.Closed)
            {
                int nrButtons;                
                int nrChars;
                int charCounter;
                
                // Disposing a child removes it from its parent's collection, so walking backwards
                // keeps the remaining indices valid.
                for (int i = uiPanCharFilterContainer.Controls.Count - 1; i >= 0; i--)
                {
                    uiPanCharFilterContainer.Controls[i].Dispose();
                }
                uiPanCharFilterContainer.Controls.Clear();

                // Integer division gives the number of whole slots; for example, a height of 209
                // gives 209 / 20 = 10 buttons. A height under 20 gives none.
                nrButtons = uiPanCharFilterContainer.ClientSize.Height / (this.bHeight + this.bMargin);
                nrChars = C_CharsToFilter.Length;
                charCounter = 0;

                // With 27 labels, a tall panel never gets more than 27 buttons, so each label then
                // has its own button.
                if (nrButtons > nrChars)
                {
                    nrButtons = nrChars;
                }

                for (int i = 0; i < nrButtons; i++)
                {
                    UIButton btn = new UIButton();
                    uiPanCharFilterContainer.Controls.Add(btn);
                    btn.Click += new EventHandler(btnCharFinder_Click);

                    // The x offset of the button. It is 2 pixels less when the list and preview are
                    // tiled vertically.
                    int buttonLeft = 0;
                    // The group style tells which way list and preview are tiled, and the left
                    // offset follows it.
                    if (uiPanViewPreviewTemplate.GroupStyle == PanelGroupStyle.HorizontalTiles)
                    {
                        buttonLeft = this.bMargin;
                    }
                    else
                    {
                        buttonLeft = this.bMargin - 2;
                    }
                    

                    btn.Size = new Size(this.bWidth, this.bHeight);
                    btn.Location = new Point(buttonLeft, this.bMargin + (i * (this.bHeight + this.bMargin)));

                    // The first button always gets the digits entry alone. The later buttons share
                    // the remaining letters, and the count per button is recomputed each time from
                    // what is left.
                    if (i > 0)
                    {
                        // This is a ceiling of the remaining labels over the remaining buttons.
                        // With 10 buttons, i=1 gives 26/9 = 2.89, so 3 letters ("a-c"), and the
                        // counter moves to 4. The following buttons give "d-f" up to "v-x" (5/2 =
                        // 2.5 rounds up to 3). The last one gets 2/1 = 2, "yz", which leaves the
                        // counter at 27, the array length.
                        double charPer = (nrChars - charCounter) / ((double)(nrButtons - i));
                        int nrPer = (int)charPer ;
                        if (charPer != Math.Round(charPer))
                        {
                            nrPer++;
                        }
                        // One label is shown as is, two are shown joined (such as "yz"), and three
                        // or more are shown as a first-last range with a dash.
                        if (nrPer == 1)
                        {
                            btn.Text = C_CharsToFilter[charCounter];
                        }
                        else if (nrPer == 2)
                        {
                            btn.Text = C_CharsToFilter[charCounter] + C_CharsToFilter[charCounter + 1];
                        }
                        else
                        {
                            btn.Text = C_CharsToFilter[charCounter] + "-" + C_CharsToFilter[charCounter + nrPer - 1];
                        }
                        charCounter = charCounter + nrPer;                        
                    }
                    else
                    {
                        btn.Text = C_CharsToFilter[charCounter];
                        charCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a one-pixel line in the list's background colour along the preview edge that faces
        /// the list: the top edge when the preview is below the list, the left edge when it is
        /// beside it.
        /// </summary>
        private void uiPanPreviewContainer_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (!uiPanPreview.Closed)
                {
                    Pen pen = new Pen(Color.FromArgb(0, 45, 150), 1);
                    if (uiPanViewPreviewTemplate.GroupStyle == PanelGroupStyle.HorizontalTiles)
                    {
                        e.Graphics.DrawLine(pen, 0, 0, uiPanPreviewContainer.Width, 0);
                    }
                    else
                    {
                        e.Graphics.DrawLine(pen, 0, 0, 0, uiPanPreviewContainer.Height);
                    }
                    pen.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Draws a line down the right edge of the filter panel only in the side-by-side
        /// orientation, in the same colour used for the list background.
        /// </summary>
        private void uiPanCharFilterContainer_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                if (uiPanViewPreviewTemplate.GroupStyle == PanelGroupStyle.VerticalTiles)
                {
                    Pen pen = new Pen(Color.FromArgb(0, 45, 150), 1);
                    e.Graphics.DrawLine(pen, uiPanCharFilterContainer.Width - 1, 0, uiPanCharFilterContainer.Width - 1, uiPanCharFilterContainer.Height);
                    pen.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resets the list container padding on each paint. In side-by-side mode it keeps a right
        /// gap of 1 and no bottom gap. In stacked mode it keeps a bottom gap of 1, and a right gap
        /// only while the filter panel is open.
        /// </summary>
        private void uiPanViewPreviewTemplate_Paint(object sender, PaintEventArgs e)
        {
            try
            {   
                if (uiPanViewPreviewTemplate.GroupStyle == PanelGroupStyle.VerticalTiles)
                {
                    uiPanListContainer.DockPadding.Bottom = 0;
                    uiPanListContainer.DockPadding.Right = 1;                    
                }
                else
                {
                    uiPanListContainer.DockPadding.Bottom = 1;
                    uiPanListContainer.DockPadding.Right = uiPanCharFilter.Closed ? 0 : 1;
                }
            }
            catch (Exception)
            {
            }
        }

        #region public methods
        /// <summary>
        /// Register IView and Preview Window
        /// </summary>
        public IView View
        {
            get
            {
                return this._View;
            }
            // The assigned IView is cast to Control, so it must be a control. Only the first
            // existing child of the list container is disposed before the container is cleared and
            // the new view is docked to fill it.
            set
            {                
                this._View = value;
                Control ctrV = (Control)this._View;

                uiPanListContainer.SuspendLayout();

                if (uiPanListContainer.Controls.Count > 0)
                {
                    uiPanListContainer.Controls[0].Dispose();
                }

                uiPanListContainer.Controls.Clear();
                uiPanListContainer.Controls.Add(ctrV);
                uiPanListContainer.Controls[0].Dock = DockStyle.Fill;
                uiPanListContainer.Controls[0].Show();

                uiPanListContainer.ResumeLayout();
                
                // All four rebars of the view's command manager are hidden, so its command bars do
                // not show as toolbars inside this template.
                UICommandManager cmV = this._View.GetCommandManager();
                if (cmV != null)
                {
                    JanusPopUpHelper.AttachMenuPopEvent(cmV);
                    if (cmV.LeftRebar != null) cmV.LeftRebar.Visible = false;
                    if (cmV.RightRebar != null) cmV.RightRebar.Visible = false;
                    if (cmV.TopRebar != null) cmV.TopRebar.Visible = false;
                    if (cmV.BottomRebar != null) cmV.BottomRebar.Visible = false;
                }
            }
        } 

        /// <summary>
        /// Register a preview of a object
        /// </summary>
        public IView Preview
        {
            get
            {
                return this._Preview;
            }
            set
            {
                // Every change of the preview is serialized on a single static lock that is shared
                // by all instances of this template.
                object  o = _locker;
                System.Threading.Monitor.Enter(o);

                try
                {
                    // The body runs for a different object, or for the same object whose control
                    // has lost its parent, so that it can be put back into the container.
                    if ((!ReferenceEquals(_Preview, value)) || (_Preview != null && ((Control)_Preview).Parent == null))
                    {
                        this._Preview = value;
                        Control  ctrV =  (Control)this._Preview;

                        // A null or disposed control takes the else branch, which clears the
                        // preview area.
                        if (ctrV != null && !ctrV.IsDisposed)
                        {
                            // The control is hidden while it is restyled and added to the
                            // container, and it is shown again at the end.
                            ctrV.Visible = false;
                            Color colorV = Janus.Windows.UI.Dock.UIPanelManager.GetDefaultColor(Janus.Windows.UI.Dock.PanelColors.AppWorkspace, Janus.Windows.UI.Dock.PanelVisualStyle.Office2007, true);
                            ctrV.BackColor = colorV;                            
                            
                            #region [0089] Fix the background colour of detail view
                            // Fix the issue - set back color of tabstrip
                            if (ctrV.Controls.Count > 0)
                            {
                                // When the first child of the preview is a UITab, its tab strip
                                // gets the same workspace colour as the control itself.
                                UITab ut = ctrV.Controls[0] as UITab;

                                if (ut != null)
                                {
                                    ut.TabStripFormatStyle.BackColor = colorV;
                                    ut.TabStripFormatStyle.BackColorGradient = colorV;
                                }
                            }
                            #endregion
                            
                            #region [0231] Fix the preview object problem for tool bar visibility
                            ctrV.Dock = DockStyle.Fill;

                            // The Contains check keeps the same preview from being added to the
                            // container twice when it is assigned again.
                            if (!uiPanPreviewContainer.Controls.Contains(ctrV))
                            {
                                uiPanPreviewContainer.Controls.Add(ctrV);
                            }

                            ctrV.Visible = true;
                            #endregion
                        }
                        else
                        {
                            // A disposed control is never kept as the current preview, and the
                            // container's first child is disposed.
                            _Preview = null;

                            if (uiPanPreviewContainer.Controls.Count > 0)
                            {
                                uiPanPreviewContainer.Controls[0].Dispose();
                            }

                            uiPanPreviewContainer.Controls.Clear();
                        }

                        // Add appends to the end, so index 0 is the earliest child, normally the
                        // previous preview. It is disposed here so that the new one remains.
                        if (uiPanPreviewContainer.Controls.Count > 1)
                        {
                            uiPanPreviewContainer.Controls[0].Dispose();
                        }

                        if (_Preview != null)
                        {
                            UICommandManager  cmP =  _Preview.GetCommandManager();
                            if (cmP != null)
                            {
                                JanusPopUpHelper.AttachMenuPopEvent(cmP);

                                // Every command bar of the preview is made wrappable, and then the
                                // rebars that would show it are hidden, as in the View setter.
                                for (int i = 0; i < cmP.CommandBars.Count; ++i)
                                {
                                    cmP.CommandBars[i].Wrappable = Janus.Windows.UI.InheritableBoolean.True;
                                }
                                
                                if (cmP.LeftRebar != null)
                                {
                                    cmP.LeftRebar.Visible = false;
                                }

                                if (cmP.RightRebar != null)
                                {
                                    cmP.RightRebar.Visible = false;
                                }

                                if (cmP.TopRebar != null)
                                {
                                    cmP.TopRebar.Visible = false;
                                }

                                if (cmP.BottomRebar != null)
                                {
                                    cmP.BottomRebar.Visible = false;
                                }
                            }
                        }

                        // Menus are refreshed after every accepted change, including when the
                        // preview is cleared.
                        CommonUIPrincipal.ForceUpdateMenus();
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(o);
                }
            }
        }

        /// <summary>
        /// Show of hide the preview area
        /// </summary>
        public bool PreviewVisible
        {
            get
            {
                return !this.uiPanPreview.Closed;
            }
            set
            {
                // bChanged is true only when the state really flips: the panel is closed and is
                // being shown, or it is open and is being hidden.
                bool bChanged = (this.uiPanPreview.Closed == value) ? true : false;

                this.uiPanPreview.Closed = !value;
                
                if (bChanged)
                {
                    if (value)
                    {
                        // When the preview is shown, a list view that has a selection loses that
                        // selection, but its current row is put back.
                        IListView lv = this.View as IListView;
                        if (lv != null && lv.GridControl != null && lv.GridControl.SelectedItems.Count > 0)
                        {
                            int curRow = lv.GridControl.Row;
                            lv.GridControl.SelectedItems.Clear();
                            lv.GridControl.Row = curRow;
                        }
                    }
                    else
                    {

                        // Hiding goes through the Preview setter with null, which disposes the
                        // preview container's first child instead of keeping it for reuse.
                        Preview = null;
                    }
                }
            }
        }

        /// <summary>
        /// Remove preview form list
        /// </summary>
        /// <remarks>This function remove preview from its child collection
        /// of list without affecting any preview related variables</remarks>
        public void RemovePreviewFromList()
        {
            // Unlike Preview = null, this takes the control out of the container without disposing
            // it, so the caller can still use it. Nothing happens when the preview is null or
            // already disposed.
            Control ctrl = this._Preview as Control;
            if (ctrl != null && !ctrl.IsDisposed)
            {
                ctrl.Visible = false;
                if (this.uiPanPreviewContainer.Controls.Contains(ctrl))
                {
                    this.uiPanPreviewContainer.Controls.Remove(ctrl);
                } 
                this._Preview = null;
            }
        }
        #endregion

        #region public Properties
        /// <summary>
        /// Get or set the preview orientation
        /// </summary>
        public PreviewOrientation PreviewOrientation
        {
            get
            {
                // The value is cast straight to and from the group style, so each
                // PreviewOrientation value is read as the PanelGroupStyle with the same underlying
                // number.
                return (PreviewOrientation)this.uiPanViewPreviewTemplate.GroupStyle;
            }
            set
            {
                this.uiPanViewPreviewTemplate.GroupStyle = (PanelGroupStyle)value;
            }
        }

        /// <summary>
        /// Get or set the visibility of the charfinder
        /// </summary>
        public bool CharFinderEnabled
        {
            get
            {
                return !this.uiPanCharFilter.Closed;
            }
            set
            {                                            
                // While the filter panel is closed, the resize handler skips rebuilding the
                // buttons.
                this.uiPanCharFilter.Closed = !value;                

            }
        }
        #endregion

        /// <summary>
        /// Looking for the instance from the doc manager
        /// if not found, create an instance
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public object LookForInstance(Type type)
        {
            // Returns the current preview whatever its type, and only when there is none does it
            // build a new instance through the type's parameterless constructor.
            if (this._Preview != null)
            {
                return this._Preview;
            }

            return Activator.CreateInstance(type);
        }


        public object LookForInstanceCheckType(Type type)
        {
            // Reuses the current preview only when it is of the requested type or derives from it;
            // otherwise it creates a new instance.
            if (this._Preview != null && type.IsAssignableFrom(this._Preview.GetType()))
            {
                return this._Preview;
            }

            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Generic form of the type-checked lookup; the result of either branch is converted with
        /// as T.
        /// </summary>
        public T LookForInstanceCheckType<T> () where T: Control
        {
            Type type = typeof(T);
            if (this._Preview != null && type.IsAssignableFrom(this._Preview.GetType()))
            {
                return this._Preview as T;
            }

            return Activator.CreateInstance(type) as T;
        }

        private void btnCharFinder_Click(object sender, EventArgs e)
        {
            // The text passed on is the button's own label, so a range such as "a-c" reaches
            // FindChars as 'a', '-', 'c', and "yz" as 'y', 'z'. The current view must implement
            // ICharFinder.
            string mychar = ((UIButton)sender).Text;
            if (mychar == "123")
            {
                // The digits entry stands for all ten digits.
                mychar = "0123456789";
            }
            ((ICharFinder)this._View).FindChars(mychar.ToCharArray());
        }

        /// <summary>
        /// Static, so one lock guards the Preview setter across every ViewTemplate in the process.
        /// </summary>
        static readonly object _locker = new object();
    }

}
