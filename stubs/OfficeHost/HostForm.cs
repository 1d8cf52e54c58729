// Stand-in for the Office application that loads the add-in: its window, with the add-in's ribbon, task pane and the active document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace OfficeHost
{
    internal class HostForm : Form
    {
        private readonly Host _host;
        private readonly TabControl _ribbon = new TabControl { Dock = DockStyle.Top, Height = 130 };
        /// <summary>
        /// The document appears here as read-only text, unlike Office, where the user edits the
        /// document itself in its window.
        /// </summary>
        private readonly TextBox _document = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
        private readonly Timer _documentTimer = new Timer { Interval = 1000 };
        private bool _ribbonPending;

        public HostForm(Host host)
        {
            _host = host;
            Text = $"{host.Kind} - Office host stand-in";
            Size = new Size(1200, 800);

            // Docking goes from the last control added: ribbon on top, task panes on the right.
            Controls.Add(_document);
            foreach (var instance in host.Module.TaskPanes.Select(p => p[host.Window]).Where(i => i != null))
            {
                instance.Control.Dock = DockStyle.Right;
                Controls.Add(instance.Control);
            }

            Controls.Add(_ribbon);

            foreach (var control in host.Module.GetContainer().Components.OfType<ADXRibbonCustomControl>())
            {
                control.Invalidated += (s, e) => ShowRibbonLater();
            }

            ShowRibbon();
            ShowDocument();
            // Changes to the document appear here only on the next tick, up to a second later,
            // unlike Office, which shows them as they happen.
            _documentTimer.Tick += (s, e) => ShowDocument();
            _documentTimer.Start();
            FormClosing += (s, e) => host.Shutdown();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return _host.Module.HandleKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }

        private void ShowDocument()
        {
            var text = _host.GetDocumentText();
            if (_document.Text != text)
            {
                _document.Text = text;
                _document.Select(0, 0);
            }
        }

        private void ShowRibbonLater()
        {
            if (!_ribbonPending)
            {
                _ribbonPending = true;
                BeginInvoke((Action)ShowRibbon);
            }
        }

        /// <summary>
        /// Shows the visible tabs as they stand: groups as boxes of tool strips; boxes and button
        /// groups laid out in their group, menus as drop-downs.
        /// </summary>
        private void ShowRibbon()
        {
            _ribbonPending = false;
            var selected = _ribbon.SelectedIndex;
            foreach (TabPage page in _ribbon.TabPages)
            {
                page.Dispose();
            }

            _ribbon.TabPages.Clear();
            foreach (var tab in _host.RibbonTabs.Where(t => t.Visible))
            {
                var groups = new FlowLayoutPanel { Dock = DockStyle.Fill };
                foreach (var control in tab.Controls.Where(c => c.Visible))
                {
                    var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, LayoutStyle = ToolStripLayoutStyle.Flow };
                    AddItems(strip.Items, control is ADXRibbonGroup ? control.Controls : new List<ADXRibbonCustomControl> { control });
                    // Every group gets the same fixed size here, unlike the Office ribbon, which
                    // sizes each group to fit its controls.
                    var group = new GroupBox { Text = (control as ADXRibbonGroup)?.Caption, Width = 260, Height = 95 };
                    group.Controls.Add(strip);
                    groups.Controls.Add(group);
                }

                var tabPage = new TabPage(tab.Caption);
                tabPage.Controls.Add(groups);
                _ribbon.TabPages.Add(tabPage);
            }

            if (selected >= 0 && selected < _ribbon.TabCount)
            {
                _ribbon.SelectedIndex = selected;
            }
        }

        private void AddItems(ToolStripItemCollection items, IEnumerable<ADXRibbonCustomControl> controls)
        {
            foreach (var control in controls.Where(c => c.Visible))
            {
                switch (control)
                {
                    case ADXRibbonButton button:
                        var buttonItem = new ToolStripButton(button.Caption, button.Glyph as Image) { Enabled = button.Enabled, Checked = button.Pressed, ToolTipText = button.ScreenTip };
                        buttonItem.Click += (s, e) =>
                        {
                            button.Click();
                            buttonItem.Checked = button.Pressed;
                        };
                        items.Add(buttonItem);
                        break;
                    case ADXRibbonMenu menu:
                        var menuItem = new ToolStripDropDownButton(menu.Caption, menu.Glyph as Image) { Enabled = menu.Enabled, ToolTipText = menu.ScreenTip };
                        AddItems(menuItem.DropDownItems, menu.Controls);
                        items.Add(menuItem);
                        break;
                    case ADXRibbonDialogBoxLauncher launcher:
                        // The launcher is a plain "..." button among the group's items here,
                        // unlike Office, which shows it as a small icon in the group's corner.
                        var launcherItem = new ToolStripButton("...") { Enabled = launcher.Enabled, ToolTipText = launcher.ScreenTip };
                        launcherItem.Click += (s, e) => launcher.Click();
                        items.Add(launcherItem);
                        break;
                    case ADXRibbonSeparator _:
                    case ADXRibbonMenuSeparator _:
                        items.Add(new ToolStripSeparator());
                        break;
                    default:
                        AddItems(items, control.Controls);
                        break;
                }
            }
        }
    }
}
