/*
 * Holds display settings for a work area built around a ViewTemplate. Most properties are plain
 * flags that are stored here and not read by this class. The preview properties, grid grouping and
 * command-manager lookups read or write the Template directly, so Template must be set before
 * those are used, except GetViewCommandManager, which returns null when it is missing. Turning off
 * PreviewEnabled hides the preview through PreviewVisible, which raises onPreviewVisibleChanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using LawOfficeUserInterface.Helpers;
using TORMETO.Framework.Windows.Forms;

namespace LawOfficeUserInterface.Templates
{
    public abstract class WorkAreaBase
    {
        #region Atributos
        private ViewTemplate _Template;
        private bool _PreviewEnabled;
        private bool _GridGroupEnabled;
        private bool _TabsVisible;
        private bool _TabsCanClosed = true;
        private bool _MergeListViewAndPreview;
        private bool _unMergeUICommandIfNull = true;
        private bool _useViewUICommandIfPreviewCmdNull;
        private bool _alwaysPreviewVisible;
        private bool _exibeBotaoFotografarGrid = true;
        /// <summary>
        /// Computed once for all instances when the type is initialized.
        /// </summary>
        private static readonly Color _defaultColorOffice2003 = UIPanelManager.GetDefaultColor(PanelColors.Office2003, PanelVisualStyle.ToolBar, true);

        #endregion

        #region Construtor

        #endregion

        #region Eventos

        /// <summary>
        /// Raised with the requested value before the template changes, even when the value stays
        /// the same.
        /// </summary>
        public event Action<bool> onPreviewVisibleChanged;

        #endregion

        #region Propriedades
        public bool ExibeBotaoFotografarGrid
        {
            get { return _exibeBotaoFotografarGrid; }
            set { _exibeBotaoFotografarGrid = value; }
        }
        public bool PreviewEnabled
        {
            get
            {
                return _PreviewEnabled;
            }
            set
            {
                _PreviewEnabled = value;
                if (!_PreviewEnabled)
                {
                    // Disabling forces the preview hidden, while enabling does not show it.
                    PreviewVisible = false;
                }
            }
        }

        public bool PreviewVisible
        {
            get
            {
                return _Template.PreviewVisible;
            }
            set
            {
                // Subscribers run before _Template.PreviewVisible is assigned, so they see the old
                // template state.
                if (onPreviewVisibleChanged != null)
                {
                    onPreviewVisibleChanged(value);
                }

                _Template.PreviewVisible = value;
            }
        }

        public bool AlwaysPreviewVisible
        {
            get
            {
                return _alwaysPreviewVisible;
            }
            set
            {
                _alwaysPreviewVisible = value;
            }
        }

        public PreviewOrientation PreviewOrientation
        {
            get
            {
                return _Template.PreviewOrientation;
            }
            set
            {
                _Template.PreviewOrientation = value;
            }
        }

        public bool GridGroupEnabled
        {
            get
            {
                return _GridGroupEnabled;
            }
            set
            {
                _GridGroupEnabled = value;
            }
        }

        public bool MergeListViewAndPreview
        {
            get
            {
                return _MergeListViewAndPreview;
            }
            set
            {
                _MergeListViewAndPreview = value;
            }
        }

        public bool GridGroupVisible
        {
            get
            {
                // False when the current view is not an IListView. The setter does nothing in that
                // case.
                var listView = _Template.View as IListView;
                return listView != null
                    && listView.GridControl.GroupByBoxVisible;
            }
            set
            {
                {
                    var listView = _Template.View as IListView;
                    if (listView != null)
                        listView.GridControl.GroupByBoxVisible = value;
                }
            }
        }

        public bool TabsVisible
        {
            get
            {
                return _TabsVisible;
            }

            set
            {
                _TabsVisible = value;
            }
        }

        public bool TabsCanClosed
        {
            get
            {
                return _TabsCanClosed;
            }
            set
            {
                _TabsCanClosed = value;
            }
        }

        public bool UnMergeUICommandIfNull
        {
            get
            {
                return _unMergeUICommandIfNull;
            }
            set
            {
                _unMergeUICommandIfNull = value;
            }
        }

        public bool UseViewUICommandManagerIfPreviewCmdNull
        {
            get
            {
                return _useViewUICommandIfPreviewCmdNull;
            }
            set
            {
                _useViewUICommandIfPreviewCmdNull = value;
            }
        }

        public ViewTemplate Template
        {
            get
            {
                return _Template;
            }
            set
            {
                _Template = value;
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Uses the preview's command manager only when the preview is both visible and present;
        /// otherwise it uses the view's. There are no null checks on the template or the view here.
        /// </summary>
        public UICommandManager GetChildCommandManager()
        {
            if (_Template.PreviewVisible
                && _Template.Preview != null)
                return _Template.Preview.GetCommandManager();
            else
                return _Template.View.GetCommandManager();
        }

        /// <summary>
        /// The null-safe variant, which returns null when there is no template or no view.
        /// </summary>
        public UICommandManager GetViewCommandManager()
        {
            return _Template != null
                && _Template.View != null ?
                _Template.View.GetCommandManager() :
                null;
        }

        /// <summary>
        /// Retorna a cor de fundo padrão para os controles DockableForm do Janus.
        /// </summary>
        public Color DefaultColorOffice2003
        {
            get { return _defaultColorOffice2003; }
        } 
        #endregion
    }
}
