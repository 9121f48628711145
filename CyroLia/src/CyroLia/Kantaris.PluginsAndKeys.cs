/*
 * Builds the plugin panels and their tabs, routes plugin events to the playlist, the options form
 * and playback, maps key presses to player actions, and fills the visualization menus.
 * pluginControls and pluginFileNames are parallel lists: the handlers find a plugin's file by the
 * sender's position in the first and read the same position in the second. Tabs are numbered so
 * that 0 is the output window, 1 is the plugin download panel, and 2 onward are the plugins in
 * list order. One options form in opt is reused until it is closed, then rebuilt on demand.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using CyroLia.GUI;
using PlayUtilities;

namespace CyroLia
{
	public partial class Kantaris : Form
	{
		/// <summary>
		/// Rebuilds every plugin panel from scratch. The tabs must be added as the plugin manager
		/// first and then one per plugin in list order, because tabSelect maps tab index N to
		/// pluginControls[N - 2].
		/// </summary>
		private void addPlugins()
		{
			// Clearing the list does not free the old controls, so each one is disposed first.
			foreach (PluginControl.PluginMain old in this.pluginControls)
				old.Dispose();
			this.pluginControls.Clear();
			this.pluginFileNames.Clear();
			// Clearing Panel1 also removes the output window and the download panel, so both are
			// added back before the plugins.
			this.splitContainer.Panel1.Controls.Clear();
			this.splitContainer.Panel1.Controls.Add(this.outputWindow);
			this.splitContainer.Panel1.Controls.Add(this.pluginsDownLoad);
			this.tabsControl.clearTabs();
			// The strip now marks Playback, so the page shown follows it.
			this.tabSelect(0);
			// The out list is filled alongside the controls; the event handlers below rely on both
			// lists sharing the same indexes.
			this.pluginControls = this.loadPlugins(out this.pluginFileNames);
			Options.setPlugins(this.pluginControls, this.pluginFileNames);
			this.tabsControl.addTab(Options.txt_pluginManager);
			foreach (PluginControl.PluginMain current in this.pluginControls)
			{
				current.Dock = DockStyle.Fill;
				// Every plugin starts hidden; tabSelect shows at most one at a time.
				current.Visible = false;
				// Handlers are attached only to the freshly loaded controls, because the old ones
				// have been disposed.
				current.PlayEvent += new PluginControl.PluginMain.PlayEventDelegate(this.pcontrol_PlayEvent);
				current.AddEvent += new PluginControl.PluginMain.AddEventDelegate(this.pcontrol_AddEvent);
				current.AddListEvent += new PluginControl.PluginMain.AddListEventDelegate(this.pcontrol_AddListEvent);
				current.SettingsEvent += new PluginControl.PluginMain.SettingsEventDelegate(this.pcontrol_SettingsEvent);
				current.PluginsUpdateEvent += new PluginControl.PluginMain.PluginsUpdateEventDelegate(this.pcontrol_PluginsUpdateEvent);
				current.EventToSettings += new PluginControl.PluginMain.EventToSettingsDelegate(this.pcontrol_EventToSettings);
				this.splitContainer.Panel1.Controls.Add(current);
				this.tabsControl.addTab(current.getTitle().ToUpper());
			}
		}

		/// <summary>
		/// Looks up the sender's file name by reference. If the sender is not in the list, an empty
		/// name is forwarded. If it appears more than once, the last match is used.
		/// </summary>
		private void pcontrol_EventToSettings(object sender, string eventType, object value)
		{
			string pluginFile = "";
			for (int i = 0; i < this.pluginControls.Count; i++)
			{
				if (sender == this.pluginControls[i])
				{
					pluginFile = this.pluginFileNames[i];
				}
			}
			// The options form is reused while it is alive. Handlers are attached only when a new
			// instance is made, so they are never doubled.
			if (this.opt == null || this.opt.IsDisposed)
			{
				this.opt = new Options();
				this.opt.FormClosed += new FormClosedEventHandler(this.opt_FormClosed);
				this.opt.SaveEvent += new Options.SaveEventDelegate(this.opt_SaveEvent);
				this.opt.EventToMain += new Options.EventToMainDelegate(this.opt_EventToMain);
			}
			if (!this.opt.hasInit())
			{
				this.opt.init();
			}
			this.opt.forwardEvent(pluginFile, eventType, value);
			// Shown without blocking, unlike the settings path, which uses ShowDialog.
			this.opt.Show();
		}

		/// <summary>
		/// Any plugin update triggers a full rebuild, which also disposes the plugin that raised
		/// the event.
		/// </summary>
		private void pcontrol_PluginsUpdateEvent(object sender)
		{
			this.addPlugins();
		}

		private void pcontrol_SettingsEvent(object sender)
		{
			string pluginFile = "";
			for (int i = 0; i < this.pluginControls.Count; i++)
			{
				if (sender == this.pluginControls[i])
				{
					pluginFile = this.pluginFileNames[i];
				}
			}
			// A plugin's event may have shown the form without blocking. A form that is shown
			// cannot be shown as a dialog, so that one is closed and a new one is made.
			if (this.opt != null && this.opt.Visible)
			{
				// Closing a form that was shown without blocking disposes it, so the IsDisposed
				// check below then builds a fresh one.
				this.opt.Close();
			}
			if (this.opt == null || this.opt.IsDisposed)
			{
				this.opt = new Options();
				this.opt.FormClosed += new FormClosedEventHandler(this.opt_FormClosed);
				this.opt.SaveEvent += new Options.SaveEventDelegate(this.opt_SaveEvent);
				this.opt.EventToMain += new Options.EventToMainDelegate(this.opt_EventToMain);
			}
			if (!this.opt.hasInit())
			{
				this.opt.init();
			}
			this.opt.showPluginSettings(pluginFile);
			// In full screen the dialog is made topmost so it is not hidden behind the player
			// window.
			if (this.fullScreen)
			{
				this.opt.TopMost = true;
			}
			this.opt.ShowDialog();
		}

		/// <summary>
		/// Passes the current item's info to every loaded plugin, whether or not its tab is
		/// showing.
		/// </summary>
		private void outputWindow_MusicInfoEvent(object sender, PlayItem e)
		{
			for (int i = 0; i < this.pluginControls.Count; i++)
			{
				this.pluginControls[i].setPlayItemInfo(e);
			}
		}

		/// <summary>
		/// Adds one item, refreshes the list once and brings the playlist into view.
		/// </summary>
		private void pcontrol_AddEvent(object sender, PlayItem item)
		{
			this.playlistcontrol1.add(item);
			this.playlistcontrol1.updateList();
			this.playlistShow();
		}

		/// <summary>
		/// All items are added before a single updateList call. An empty list still refreshes and
		/// shows the playlist.
		/// </summary>
		private void pcontrol_AddListEvent(object sender, List<PlayItem> itemList)
		{
			foreach (PlayItem item in itemList)
			{
				this.playlistcontrol1.add(item);
			}
			this.playlistcontrol1.updateList();
			this.playlistShow();
		}

		private void pcontrol_PlayEvent(object sender, PlayItem pItem)
		{
			// The count before the add is the index the new item takes, assuming add appends at
			// the end; that lets playback start on exactly this item. Into an empty list the add
			// plays it already: a second play would load a buffered item's copy before it is there.
			int index = this.playlistcontrol1.count;
			this.playlistcontrol1.add(pItem);
			this.playlistcontrol1.updateList();
			if (index > 0)
				this.playlistcontrol1.playIndex(index);
			// After queuing the item, the tab strip and the visible page both switch to Playback.
			this.tabsControl.setPlayback();
			this.tabSelect(0);
			this.tabsControl.Invalidate();
		}

		private void tabsControl_TabEvent(object sender, int tabIndex)
		{
			this.tabSelect(tabIndex);
		}

		/// <summary>
		/// Hides every page and then shows the chosen one. For example, tabIndex 3 shows
		/// pluginControls[1]. tabIndex must be below pluginControls.Count + 2, or the list index is
		/// out of range.
		/// </summary>
		private void tabSelect(int tabIndex)
		{
			this.outputWindow.Hide();
			this.pluginsDownLoad.Hide();
			for (int i = 0; i < this.pluginControls.Count; i++)
			{
				this.pluginControls[i].Hide();
			}
			if (tabIndex == 0)
			{
				this.outputWindow.Show();
				return;
			}
			if (tabIndex == 1)
			{
				// The download tab is brought up through PluginPanel_Init rather than Show.
				this.pluginsDownLoad.PluginPanel_Init();
				return;
			}
			// A plugin is initialised lazily on its first selection, and its skin directory is set
			// only at that time.
			string skinDirectory = this.startup + "\\skins\\Aurora\\";
			if (!this.pluginControls[tabIndex - 2].hasInit())
			{
				this.pluginControls[tabIndex - 2].init();
				this.pluginControls[tabIndex - 2].setSkinDirectory(skinDirectory);
			}
			this.pluginControls[tabIndex - 2].Show();
		}

		/// <summary>
		/// Once subtitles are loaded, both menu entries switch to the hide-subtitles text.
		/// </summary>
		private void outputWindow_SubsEvent(object sender, DragEventArgs e)
		{
			this.toggleSubsToolStripMenuItem.Text = this.hideSubtitles;
			this.menutoggleSubsToolStripMenuItem.Text = this.hideSubtitles;
		}

		private void outputWindow_DoubleClick(object sender, EventArgs e)
		{
			this.fullscreen();
		}

		/// <summary>
		/// Drops the last playlist entry, then scans the archive's file with searchFolder. The form
		/// is made topmost for about 10 ms to bring it to the front.
		/// </summary>
		private void outputWindow_RAREvent(object sender, DragEventArgs e)
		{
			RarControl rarCtl = (RarControl)sender;
			this.playlistcontrol1.remove(this.playlistcontrol1.count - 1);
			this.searchFolder(rarCtl.compressedFile);
			Timer timer = new Timer();
			timer.Interval = 10;
			timer.Tick += new EventHandler(this.top_Tick);
			this.TopMost = true;
			timer.Start();
		}

		/// <summary>
		/// Runs once: it clears TopMost and stops its own timer.
		/// </summary>
		private void top_Tick(object sender, EventArgs e)
		{
			this.TopMost = false;
			((Timer)sender).Stop();
		}

		/// <summary>
		/// 256 and 260 are WM_KEYDOWN and WM_SYSKEYDOWN, so Alt combinations are caught too.
		/// Returning false leaves the key unconsumed, so normal processing still runs.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (msg.Msg == 256 || msg.Msg == 260)
			{
				this.handleKeys(new KeyEventArgs(keyData));
			}
			return false;
		}

		/// <summary>
		/// Checks the keys in a fixed order and stops at the first match. Escape only leaves full
		/// screen and does nothing otherwise.
		/// </summary>
		private void handleKeys(KeyEventArgs e)
		{
			if (this.outputWindow.Visible)
			{
				// Playback shortcuts act only while the output tab is visible and fileForm is absent
				// or hidden. The settings values are compared with the whole KeyData, modifiers
				// included, so Ctrl+P never matches a shortcut saved as P.
				if (Kantaris.fileForm == null || !Kantaris.fileForm.Visible)
				{
					// The hardware media keys work no matter which keys are saved in settings.
					if (e.KeyData == Keys.MediaPlayPause || (int)e.KeyData == Properties.Settings.Default.KeyPlayPause)
					{
						this.togglePause();
					}
					else
					{
						if (e.KeyData == Keys.MediaStop || (int)e.KeyData == Properties.Settings.Default.KeyStop)
						{
							this.stop();
						}
						else
						{
							if (e.KeyData == Keys.MediaPreviousTrack || (int)e.KeyData == Properties.Settings.Default.KeyPrevious)
							{
								this.skipBackward();
							}
							else
							{
								if (e.KeyData == Keys.MediaNextTrack || (int)e.KeyData == Properties.Settings.Default.KeyNext)
								{
									this.skipForward();
								}
								else
								{
									if (e.KeyData == Keys.Escape)
									{
										if (this.fullScreen)
										{
											this.fullscreen();
										}
									}
									else
									{
										if ((int)e.KeyData == Properties.Settings.Default.KeyFullscreen)
										{
											this.fullscreen();
										}
										else
										{
											if ((int)e.KeyData == Properties.Settings.Default.KeyInfo)
											{
												this.infoToggle();
											}
											else
											{
												if ((int)e.KeyData == Properties.Settings.Default.KeyPlaylist)
												{
													this.playlistToggle();
												}
												else
												{
													if ((int)e.KeyData == Properties.Settings.Default.KeyVolumeUp)
													{
														// Each press of the volume keys changes the volume
														// by 10 in either direction.
														this.controlPanel.volumeChange(10);
													}
													else
													{
														if ((int)e.KeyData == Properties.Settings.Default.KeyVolumeDown)
														{
															this.controlPanel.volumeChange(-10);
														}
														else
														{
															if ((int)e.KeyData == Properties.Settings.Default.KeyCycleAudio)
															{
																this.cycleAudio();
															}
															else
															{
																if ((int)e.KeyData == Properties.Settings.Default.KeyCycleSubtitles)
																{
																	this.cycleSubtitles();
																}
																else
																{
																	if ((int)e.KeyData == Properties.Settings.Default.KeyCycleAspect)
																	{
																		this.cycleAspect();
																	}
																	else
																	{
																		if ((int)e.KeyData == Properties.Settings.Default.KeyCycleCrop)
																		{
																			this.cycleCrop();
																		}
																		else
																		{
																			if ((int)e.KeyData == Properties.Settings.Default.KeyPlayFile)
																			{
																				this.openFile();
																			}
																			else
																			{
																				if ((int)e.KeyData == Properties.Settings.Default.KeyPlayFolder)
																				{
																					this.openFolder();
																				}
																				else
																				{
																					if ((int)e.KeyData == Properties.Settings.Default.KeyPlayDVD)
																					{
																						this.openDVD();
																					}
																					else
																					{
																						if ((int)e.KeyData == Properties.Settings.Default.KeyPlayCD)
																						{
																							this.openCD();
																						}
																						else
																						{
																							if ((int)e.KeyData == Properties.Settings.Default.KeyPlayWeb)
																							{
																								this.openStream();
																							}
																							else
																							{
																								if ((int)e.KeyData == Properties.Settings.Default.KeyDVDup)
																								{
																									// The DVD navigation keys are forwarded straight to
																									// the output window.
																									this.outputWindow.DvdNavUp();
																								}
																								else
																								{
																									if ((int)e.KeyData == Properties.Settings.Default.KeyDVDdown)
																									{
																										this.outputWindow.DvdNavDown();
																									}
																									else
																									{
																										if ((int)e.KeyData == Properties.Settings.Default.KeyDVDleft)
																										{
																											this.outputWindow.DvdNavLeft();
																										}
																										else
																										{
																											if ((int)e.KeyData == Properties.Settings.Default.KeyDVDright)
																											{
																												this.outputWindow.DvdNavRight();
																											}
																											else
																											{
																												if ((int)e.KeyData == Properties.Settings.Default.KeyDVDactivate)
																												{
																													this.outputWindow.DvdNavActivate();
																												}
																												else
																												{
																													if ((int)e.KeyData == Properties.Settings.Default.KeyFastForward)
																													{
																														this.fastforward();
																													}
																													else
																													{
																														if ((int)e.KeyData == Properties.Settings.Default.KeyRewind)
																														{
																															this.rewind();
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					// Quit is checked outside the chain. A key bound to both quit and another
					// action runs that action and then exits.
					if ((int)e.KeyData == Properties.Settings.Default.KeyQuit)
					{
						Application.Exit();
					}
				}
			}
			// Playlist keys are checked separately from the output tab, so both blocks can act on
			// the same press.
			if (this.playlistcontrol1.Visible)
			{
				// Keys.ToString formats Ctrl+A as "A, Control", which is the string compared here.
				if (e.KeyData.ToString().Equals("A, Control"))
				{
					this.playlistcontrol1.selectAll();
				}
				else
				{
					if (e.KeyData.ToString().Equals("Delete"))
					{
						this.playlistcontrol1.removeSelected();
					}
				}
			}
			e.SuppressKeyPress = false;
		}

		/// <summary>
		/// Adds a disable entry first, then one entry per subfolder of Vis to both the menu and the
		/// context menu. If the folder is missing, only the disable entry exists.
		/// </summary>
		public void loadVisualization()
		{
			this.visualizationToolStripMenuItem.DropDownItems.Add(this.disableString, null, new EventHandler(this.vis_Click));
			this.visualizationContextMenuStrip.Items.Add(this.disableString, null, new EventHandler(this.vis_Click));
			DirectoryInfo visDir = new DirectoryInfo(this.startup + "\\Vis\\");
			if (!visDir.Exists)
			{
				return;
			}
			DirectoryInfo[] directories = visDir.GetDirectories();
			for (int i = 0; i < directories.Length; i++)
			{
				DirectoryInfo dir = directories[i];
				this.visualizationToolStripMenuItem.DropDownItems.Add(dir.Name, null, new EventHandler(this.vis_Click));
				this.visualizationContextMenuStrip.Items.Add(dir.Name, null, new EventHandler(this.vis_Click));
			}
		}

		/// <summary>
		/// The clicked item's text, either the disable string or a folder name, is what SelectVis
		/// receives.
		/// </summary>
		private void vis_Click(object sender, EventArgs e)
		{
			this.outputWindow.SelectVis(((ToolStripItem)sender).Text);
		}

		private void equalizerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.outputWindow.showEqualizer();
		}
		/// <summary>
		/// The wheel scrolls the playlist when the pointer is over it; elsewhere it changes the
		/// volume.
		/// </summary>
		private void Kantaris_MouseWheel(object sender, MouseEventArgs e)
		{
			Point clientPoint = this.playlistcontrol1.PointToClient(MousePosition);
			// The edges are inclusive, so a point at X equal to Width still counts as over the
			// playlist.
			if (clientPoint.X < 0 || clientPoint.X > this.playlistcontrol1.Width || clientPoint.Y < 0 || clientPoint.Y > this.playlistcontrol1.Height)
			{
				// Volume changes are ignored while either subtitle panel is visible or the output
				// window is hidden.
				if (this.outputWindow.subsPanel.Visible || !this.outputWindow.Visible || this.outputWindow.subSyncPanel.Visible)
				{
					return;
				}
				// Integer division: one standard notch (Delta 120) gives +6, and deltas below 20
				// in size give 0.
				this.controlPanel.volumeChange(e.Delta / 20);
			}
			else
			{
				this.playlistcontrol1.kantarisList1.mouseWheel(e.Delta);
			}
		}
	}
}
