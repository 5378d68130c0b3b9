/*
 * Handles the main window's log-folder button, the module list's click and Space key, and
 * customer-article import and export. Import reads the sheets of the Excel file named in
 * tbImportCustomerArticlesPath, can let the user pick one, and passes it to ApplicationController.
 * The result is shown in resTree and logged in customerArticleImporthistory. Export writes to a
 * timestamped file for FTP sending or to a file chosen in saveFileDialog, depending on a setting,
 * and logs each attempt in customerArticleExporthistory.
 */
using BELNOLIOCommonClasses.Helpers;
using BELNOLIOCommonClasses.Logging;
using BELNOLIOCommonViews.Components;
using RegisterVACommon;
using RegisterVACommon.Attributes;
using RegisterVACommon.Controllers;
using RegisterVACommon.Helpers;
using RegisterVAExcelPad.Controllers;
using RegisterVAExcelPad.Dialogs;
using RegisterVAExcelPad.Models.History;
using RegisterVAExcelPad.Models.Results;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using WeifenLuo.WinFormsUI.Docking;
using ApplicationController = RegisterVAExcelPad.Controllers.ApplicationController;

namespace RegisterVAExcelPad
{
	public partial class MainGUI : DockContent
	{
		#region Button stuff

		/// <summary>
		/// Opens the default log folder in the shell, or shows an error naming the folder when it
		/// does not exist.
		/// </summary>
		private void btnShowLog_Click(object sender, EventArgs e)
		{
			var folder = AppFilesHelper.GetDefaultLogFolder();
			if (Directory.Exists(folder))
				ShellHelper.ShellExec(folder);
			else
				MessageBox.Show("Kan inte hitta loggfil " + folder, "Visa loggfil", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Sends a click through the same selection handler, using the first selected item and its
		/// index with isSelected set to true.
		/// </summary>
		private void lvModules_Click(object sender, EventArgs e)
		{
			if (lvModules.SelectedItems.Count == 0)
				return;

			ListViewItemSelectionChangedEventArgs args = new ListViewItemSelectionChangedEventArgs(lvModules.SelectedItems[0], lvModules.SelectedIndices[0], true); ;
			this.lvModules_ItemSelectionChanged(lvModules, args);
		}

		/// <summary>
		/// Only Space is handled. It is marked handled before the empty-selection check, so Space
		/// never reaches the list's default key handling.
		/// </summary>
		private void lvModules_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Space)
				return;

			e.Handled = true;
			if (lvModules.SelectedItems.Count == 0) 
				return;

			ListViewItemSelectionChangedEventArgs args = new ListViewItemSelectionChangedEventArgs(lvModules.SelectedItems[0], lvModules.SelectedIndices[0], true); ;
			this.lvModules_ItemSelectionChanged(lvModules, args);
		}

		/// <summary>
		/// The clicked control stays disabled while the import is awaited, which blocks repeated
		/// clicks. The finally block always clears the path box, so every new import needs a path
		/// again, whether the last one succeeded, failed or was cancelled.
		/// </summary>
		private async void ImportCustomerArticles_Click(object sender, EventArgs e)
		{
			try
			{

				Application.DoEvents();
				SuspendLayout();
				if (sender is Control) (sender as Control).Enabled = false;
				Cursor = Cursors.WaitCursor;
				// With an empty path, SetImportPath is asked for one. If it returns false, the
				// method returns and the finally block still restores the UI.
				if (string.IsNullOrEmpty(tbImportCustomerArticlesPath.Text) && !SetImportPath(E.Modules.IMPORT_CUSTOMER_ARTICLES, tbImportCustomerArticlesPath))
					return;

				SaveToVismaResultsModel res = null;

				// The sheet list is read even when no dialog is shown, so an unreadable file fails
				// here and is reported by the catch below.
				var sheets = ApplicationController.GetExcelSheets(tbImportCustomerArticlesPath.Text);

				if (Globals.Instance.Settings.ImportCustomerArticlesSelectSheet)
				{
					SelectExcelSheetDialog dlg = new SelectExcelSheetDialog();
					dlg.StartPosition = FormStartPosition.CenterScreen;
					dlg.DataSource = sheets;
					dlg.Path = tbImportCustomerArticlesPath.Text;

					if (DialogResult.OK != dlg.ShowDialog())
						return;

					var selectedSheet = dlg.Sheet;

					if (string.IsNullOrEmpty(selectedSheet))
					{
						MessageBox.Show("Ett blad måste väljas");
						return;
					}

					res = await ApplicationController.ImportCustomerArticles(tbImportCustomerArticlesPath.Text, selectedSheet);

				}
				else res = await ApplicationController.ImportCustomerArticles(tbImportCustomerArticlesPath.Text, null);

				// A null result shows nothing and adds no history entry.
				if (res != null)
				{
					// The tree is replaced, not appended to, so it holds only the latest result.
					// Its Tag keeps the result model.
					resTree.Nodes.Clear();
					resTree.Nodes.Add(res.AsTree);
					tabControlModules.SelectedIndex = tabControlModules.TabPages.IndexOf(tabPageResultsTree);
					customerArticleImporthistory.Add(new CustomerArticleImportHistory(res, tbImportCustomerArticlesPath.Text));
					resTree.Tag = res;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show($"Kunde inte importera artiklar från fil: {ex.Message}");
			}
			finally
			{
				// The UI reset is queued on the form's message loop through BeginInvoke. Any
				// exception inside the queued reset is swallowed.
				this.BeginInvoke(new Action(() => {
					try
					{
						Cursor = Cursors.Default;
						ResumeLayout();
						tbImportCustomerArticlesPath.Text = string.Empty;
						if (sender is Control) (sender as Control).Enabled = true;
					}
					catch { }
				}));
			}
		}

		/// <summary>
		/// The CustomerArticlesExportFTP setting chooses between sending by FTP and saving to a
		/// user-chosen file.
		/// </summary>
		private async void btnExportCustomerArticles_Click(object sender, EventArgs e)
		{
			if (Globals.Instance.Settings.CustomerArticlesExportFTP)
				await ExportCustomerArticlesFTP();
			else
				await ExportCustomerArticles();
		}

		/// <summary>
		/// Exports the customer articles to the send folder and sends it by FTP, as the customer
		/// and supplier FTP exports do.
		/// </summary>
		private async Task ExportCustomerArticlesFTP()
		{
			// The file name is stamped to the second, so two exports within the same second get
			// the same path.
			var path = Path.Combine(AppFilesHelper.GetExportFolder(AppFilesHelper.ExportWorkFolders.Exports), "kundartiklar" + DateTime.Now.ToString(@"yyyyMMddHHmmss") + ".xlsx");
			try
			{
				Cursor = Cursors.WaitCursor;
				btnExportCustomerArticles.Enabled = false;
				await ApplicationController.ExportCustomerArticles(path);
				// A success entry is added before the move and send. If either of them throws, the
				// catch adds a failure entry for the same path as well.
				customerArticleExporthistory.Add(new CustomerArticleExportHistory(true, path));
				AppFilesHelper.MoveToFolder(path, AppFilesHelper.ExportWorkFolders.FTP);
				// The value returned by SendToFTP is logged as the number of files sent.
				var send = RegisterVACommon.Controllers.ApplicationController.SendToFTP();
				LogController.Instance.ItemInfo($"Skickade {send} filer till ftp");
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Kunde inte exportera kundartiklar till ftp", ex);
				MessageBox.Show("Kunde inte exportera kundartiklar till ftp, se loggen för mer information");
				customerArticleExporthistory.Add(new CustomerArticleExportHistory(false, path));
			}
			finally
			{
				Cursor = Cursors.Default;
				btnExportCustomerArticles.Enabled = true;
			}
		}

		private async Task ExportCustomerArticles()
		{
			try
			{
				SuspendLayout();
				Cursor = Cursors.WaitCursor;
				btnExportCustomerArticles.Enabled = false;
				SetExportPath(Globals.Instance.Settings.CustomersDefaultPathExport);

				// If the dialog is cancelled, nothing is exported and the outer finally restores
				// the UI.
				var dlgRes = saveFileDialog.ShowDialog();
				if (DialogResult.OK == dlgRes)
				{
					var path = saveFileDialog.FileName;
					try
					{
						Application.DoEvents();
						// This second SuspendLayout is matched by the inner finally's
						// ResumeLayout, and the outer one by the outer finally. A cancelled dialog
						// suspends once and resumes once.
						SuspendLayout();
						Cursor = Cursors.WaitCursor;
						btnExportCustomerArticles.Enabled = false;
						
						await ApplicationController.ExportCustomerArticles(path);

            customerArticleExporthistory.Add(new CustomerArticleExportHistory(true, path));
						// The stored setting is cast to the open mode. Any other value leaves the
						// file unopened.
						switch ((E.ExcelPadOpenExcelAfterExportModes)Globals.Instance.Settings.CustomerArticlesOpenExcel)
						{
							case E.ExcelPadOpenExcelAfterExportModes.OpenAutomatic:
								ShellHelper.ShellExec(path);
								break;
							case E.ExcelPadOpenExcelAfterExportModes.AskUser:

								var res = MessageBox.Show("Öppna Excel?", "Öppna Excel?", MessageBoxButtons.YesNo);
								if (DialogResult.Yes == res)
								{
									ShellHelper.ShellExec(path);
								}
								break;
							default:
								break;
						}
					}
					catch (DataException dex)
					{
						LogController.Instance.ItemError("Kunde inte exportera kundartiklar till fil, ingen data att exportera",dex);
						MessageBox.Show("Kunde inte kundartiklar till fil, ingen data att exportera");
						customerArticleExporthistory.Add(new CustomerArticleExportHistory(false,path));
					}
					catch (Exception ex)
					{
						LogController.Instance.ItemError("Kunde inte exportera kundartiklar till fil", ex);
						MessageBox.Show("Kunde inte exportera kundartiklar till fil");
						customerArticleExporthistory.Add(new CustomerArticleExportHistory(false, path));
					}
					finally
					{
						
						try
						{
							this.BeginInvoke(new Action(() => {
								Cursor = Cursors.Default;
								btnExportCustomerArticles.Enabled = true;
								ResumeLayout();
							}));
						}
						catch (Exception ex)
						{
							LogController.Instance.ItemDebug("Unable to get back from export", ex);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogController.Instance.ItemError("Kunde inte exportera", ex);
				MessageBox.Show("Kunde inte exportera, se loggen för mer information");
			}
			finally
			{
				try
				{
					this.BeginInvoke(new Action(() =>
					{
						ResumeLayout();
						Cursor = Cursors.Default;
						btnExportCustomerArticles.Enabled = true;
					}));
				}
				catch
				{ }
			}
		}

		#endregion //Button stuff
		#region Vars

		/// <summary>
		/// Owned designer components, released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ListView lvModules;

		SaveFileDialog saveFileDialog;

		#endregion //Vars

		#region Dispose

		/// <summary>
		/// Disposes the designer components only when called with disposing true, then defers to
		/// the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Designer

		private TablessControl tabControlModules;
    private TabPage tabPageResultsTree;
    private TreeView resTree;
    private TextBox tbImportCustomerArticlesPath;
    private Button ImportCustomerArticles;
    private Button btnExportCustomerArticles;
    /// <summary>
    /// BindingList raises a change event on each Add, so anything bound to these histories sees
    /// every new import or export entry.
    /// </summary>
    private BindingList<CustomerArticleExportHistory> customerArticleExporthistory;
    private BindingList<CustomerArticleImportHistory> customerArticleImporthistory;
  }

	#endregion
}
