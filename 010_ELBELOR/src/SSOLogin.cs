/*
 * Unwraps DPAPI-protected configuration values, provides several Windows Forms dialogs, reads
 * strongly typed resources and converts mapped-drive paths to UNC form. The dialogs hand their
 * results back through public fields or getters that callers read after showing them, for example
 * the login text boxes or frmsell's chosen Selection. frmRefresher expects LoadLicenseToUpdate
 * before Start; its timer then walks the loaded list every three minutes until Stop, and a tick
 * with no list loaded throws inside a swallowing catch and does nothing. NetworkPathHelper logs
 * and returns null rather than throwing when Windows cannot resolve a path.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ELBELOR
{
	public static class ConfigurationEncryption
	{
		/// <summary>
		/// The same text is passed literally as DPAPI entropy in DecryptString; values protected
		/// with any other entropy fail to unprotect.
		/// </summary>
		public const string ConfigurationFileEncryptionToken = "{76697C5C-47C5-42D5-9BB4-91446CB9B0B5}";

		/// <summary>
		/// Returns plain values untouched and unwraps only values wrapped in the markers; null,
		/// empty or whitespace input comes back as given.
		/// </summary>
		public static string DecryptString(string value)
		{
			// Both markers must be present; a value with only the opening marker is returned
			// unchanged.
			if (!string.IsNullOrWhiteSpace(value) && value.StartsWith("[encrypted]", true, CultureInfo.InvariantCulture) && value.EndsWith("[/encrypted]", true, CultureInfo.InvariantCulture))
			{
				value = value.Replace("[encrypted]", "").Replace("[/encrypted]", "");
				// The Base64 text between the markers is decoded, unprotected with machine-wide
				// DPAPI scope and the token's UTF-8 bytes as entropy, then read as UTF-8, so
				// "[encrypted]<base64>[/encrypted]" yields the original string. Invalid Base64
				// throws FormatException and data protected elsewhere throws
				// CryptographicException; neither is caught here.
				value = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), Encoding.UTF8.GetBytes("{76697C5C-47C5-42D5-9BB4-91446CB9B0B5}"), DataProtectionScope.LocalMachine));
			}
			return value;
		}
	}

	/// <summary>
	/// Modal login dialog: btnok and btncancel set DialogResult OK or Cancel, Enter and Escape map
	/// to them, and the caller reads txtname, txtpwd and chkAutoLogin from the public fields
	/// afterwards.
	/// </summary>
	public class frmlogin : global::System.Windows.Forms.Form
	{
		public frmlogin()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Selecting all text on focus lets the user overtype a prefilled value instead of
		/// appending to it.
		/// </summary>
		private void txtname_Enter(object sender, global::System.EventArgs e)
		{
			this.txtname.SelectAll();
		}

		private void txtpwd_Enter(object sender, global::System.EventArgs e)
		{
			this.txtpwd.SelectAll();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ELBELOR.frmlogin));
			this.picLogo = new global::System.Windows.Forms.PictureBox();
			this.grplogin = new global::System.Windows.Forms.GroupBox();
			this.chkAutoLogin = new global::System.Windows.Forms.CheckBox();
			this.txtpwd = new global::System.Windows.Forms.TextBox();
			this.txtname = new global::System.Windows.Forms.TextBox();
			this.lblpwd = new global::System.Windows.Forms.Label();
			this.lblname = new global::System.Windows.Forms.Label();
			this.lbltitle = new global::System.Windows.Forms.Label();
			this.panel1 = new global::System.Windows.Forms.Panel();
			this.btnok = new global::System.Windows.Forms.Button();
			this.btncancel = new global::System.Windows.Forms.Button();
			this.panel2 = new global::System.Windows.Forms.Panel();
			((global::System.ComponentModel.ISupportInitialize)this.picLogo).BeginInit();
			this.grplogin.SuspendLayout();
			base.SuspendLayout();
			this.picLogo.Image = global::ELBELOR.GeneralRes.PicLogo;
			componentResourceManager.ApplyResources(this.picLogo, "picLogo");
			this.picLogo.Name = "picLogo";
			this.picLogo.TabStop = false;
			this.grplogin.Controls.Add(this.chkAutoLogin);
			this.grplogin.Controls.Add(this.txtpwd);
			this.grplogin.Controls.Add(this.txtname);
			this.grplogin.Controls.Add(this.lblpwd);
			this.grplogin.Controls.Add(this.lblname);
			this.grplogin.Controls.Add(this.lbltitle);
			componentResourceManager.ApplyResources(this.grplogin, "grplogin");
			this.grplogin.Name = "grplogin";
			this.grplogin.TabStop = false;
			componentResourceManager.ApplyResources(this.chkAutoLogin, "chkAutoLogin");
			this.chkAutoLogin.Name = "chkAutoLogin";
			this.chkAutoLogin.UseVisualStyleBackColor = true;
			componentResourceManager.ApplyResources(this.txtpwd, "txtpwd");
			this.txtpwd.Name = "txtpwd";
			this.txtpwd.Enter += new global::System.EventHandler(this.txtpwd_Enter);
			componentResourceManager.ApplyResources(this.txtname, "txtname");
			this.txtname.Name = "txtname";
			this.txtname.Enter += new global::System.EventHandler(this.txtname_Enter);
			componentResourceManager.ApplyResources(this.lblpwd, "lblpwd");
			this.lblpwd.Name = "lblpwd";
			componentResourceManager.ApplyResources(this.lblname, "lblname");
			this.lblname.Name = "lblname";
			componentResourceManager.ApplyResources(this.lbltitle, "lbltitle");
			this.lbltitle.Name = "lbltitle";
			this.panel1.BackColor = global::System.Drawing.SystemColors.InactiveCaption;
			componentResourceManager.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.btnok.DialogResult = global::System.Windows.Forms.DialogResult.OK;
			componentResourceManager.ApplyResources(this.btnok, "btnok");
			this.btnok.Name = "btnok";
			this.btnok.UseVisualStyleBackColor = true;
			this.btncancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			componentResourceManager.ApplyResources(this.btncancel, "btncancel");
			this.btncancel.Name = "btncancel";
			this.btncancel.UseVisualStyleBackColor = true;
			this.panel2.BackColor = global::System.Drawing.SystemColors.Window;
			componentResourceManager.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			this.AcceptButton = this.btnok;
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btncancel;
			base.Controls.Add(this.panel2);
			base.Controls.Add(this.btncancel);
			base.Controls.Add(this.btnok);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.grplogin);
			base.Controls.Add(this.picLogo);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "frmlogin";
			((global::System.ComponentModel.ISupportInitialize)this.picLogo).EndInit();
			this.grplogin.ResumeLayout(false);
			this.grplogin.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.PictureBox picLogo;

		public global::System.Windows.Forms.GroupBox grplogin;

		private global::System.Windows.Forms.Panel panel1;

		public global::System.Windows.Forms.Button btnok;

		public global::System.Windows.Forms.Button btncancel;

		public global::System.Windows.Forms.TextBox txtpwd;

		public global::System.Windows.Forms.TextBox txtname;

		public global::System.Windows.Forms.Label lblpwd;

		public global::System.Windows.Forms.Label lblname;

		public global::System.Windows.Forms.Label lbltitle;

		private global::System.Windows.Forms.Panel panel2;

		public global::System.Windows.Forms.CheckBox chkAutoLogin;
	}

	/// <summary>
	/// Form that hosts a UI-thread timer; callers load a list of '~'-separated entries, then start
	/// and stop the periodic refresh.
	/// </summary>
	public class frmRefresher : global::System.Windows.Forms.Form
	{
		public frmRefresher()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Fires every 180000 ms, which is three minutes, once Start enables the timer.
		/// </summary>
		private void tmrRefresher_Tick(object sender, global::System.EventArgs e)
		{
			// Any exception, including one from a null list when nothing is loaded, ends the
			// current pass silently; the timer keeps running and retries on the next tick.
			try
			{
				// Walks from the last entry down to index 1, stopping early if Stop has disabled
				// the timer.
				for (int i = this.vect.Count - 1; i > 0; i--)
				{
					if (!this.tmrRefresher.Enabled)
					{
						break;
					}
					if (this.vect == null)
					{
						break;
					}
					// Each entry's ToString() is split on '~' and the first field parsed as an
					// int, so "42~rest" gives 42; a non-numeric field throws and ends the pass
					// without refreshing the remaining entries.
					int facID = int.Parse(this.vect[i].ToString().Split('~')[0]);
					ElbeLorToolsWrapper.RefreshLicence(facID);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reports whether a list is loaded, regardless of whether the timer runs.
		/// </summary>
		public bool IsLicenseUploaderActive()
		{
			return this.vect != null;
		}

		public bool IsLicenseUploaderRunning()
		{
			return this.tmrRefresher.Enabled;
		}

		/// <summary>
		/// Stores the caller's list reference, so changes the caller makes to that list are seen on
		/// the next tick.
		/// </summary>
		public void LoadLicenseToUpdate(ArrayList vectIn)
		{
			this.vect = vectIn;
		}

		/// <summary>
		/// Clearing the list does not stop the timer; later ticks throw inside the handler's catch
		/// and do nothing.
		/// </summary>
		public void UnLoadLicenseToUpdate()
		{
			this.vect = null;
		}

		public void Start()
		{
			this.tmrRefresher.Enabled = true;
		}

		public void Stop()
		{
			this.tmrRefresher.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ELBELOR.frmRefresher));
			this.tmrRefresher = new global::System.Windows.Forms.Timer(this.components);
			base.SuspendLayout();
			this.tmrRefresher.Interval = 180000;
			this.tmrRefresher.Tick += new global::System.EventHandler(this.tmrRefresher_Tick);
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Name = "frmRefresher";
			base.ResumeLayout(false);
		}

		private ArrayList vect;

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.Timer tmrRefresher;
	}

	/// <summary>
	/// Choice dialog with no control box; each button records a Selection and hides the form, and
	/// the caller then reads GetSelection.
	/// </summary>
	public class frmsell : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns the default Selection value until a button has been clicked.
		/// </summary>
		public Selection GetSelection()
		{
			return this.selection;
		}

		public void DisableStartButton()
		{
			this.btnstart.Enabled = false;
		}

		public void DisableActivateButton()
		{
			this.btnact.Enabled = false;
		}

		/// <summary>
		/// Throws UriFormatException if sUrl is not a valid absolute URI.
		/// </summary>
		public void SetUrl(string sUrl)
		{
			this.wbw.Url = new global::System.Uri(sUrl);
		}

		public frmsell()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Hide rather than Close keeps the form and its selection alive for the caller to read.
		/// </summary>
		private void btnreportmode_Click(object sender, global::System.EventArgs e)
		{
			this.selection = Selection.ReportMode;
			base.Hide();
		}

		private void cmdbuy_Click(object sender, global::System.EventArgs e)
		{
			this.selection = Selection.Buy;
			base.Hide();
		}

		private void btnact_Click(object sender, global::System.EventArgs e)
		{
			this.selection = Selection.Activate;
			base.Hide();
		}

		private void btnstart_Click(object sender, global::System.EventArgs e)
		{
			this.selection = Selection.StartOrCancel;
			base.Hide();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ELBELOR.frmsell));
			this.wbw = new global::System.Windows.Forms.WebBrowser();
			this.cmdbuy = new global::System.Windows.Forms.Button();
			this.btnact = new global::System.Windows.Forms.Button();
			this.btnstart = new global::System.Windows.Forms.Button();
			this.btnreportmode = new global::System.Windows.Forms.Button();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.wbw, "wbw");
			this.wbw.AllowNavigation = false;
			this.wbw.AllowWebBrowserDrop = false;
			this.wbw.Name = "wbw";
			this.wbw.ScrollBarsEnabled = false;
			componentResourceManager.ApplyResources(this.cmdbuy, "cmdbuy");
			this.cmdbuy.Name = "cmdbuy";
			this.cmdbuy.UseVisualStyleBackColor = true;
			this.cmdbuy.Click += new global::System.EventHandler(this.cmdbuy_Click);
			componentResourceManager.ApplyResources(this.btnact, "btnact");
			this.btnact.Name = "btnact";
			this.btnact.UseVisualStyleBackColor = true;
			this.btnact.Click += new global::System.EventHandler(this.btnact_Click);
			componentResourceManager.ApplyResources(this.btnstart, "btnstart");
			this.btnstart.Name = "btnstart";
			this.btnstart.UseVisualStyleBackColor = true;
			this.btnstart.Click += new global::System.EventHandler(this.btnstart_Click);
			componentResourceManager.ApplyResources(this.btnreportmode, "btnreportmode");
			this.btnreportmode.Name = "btnreportmode";
			this.btnreportmode.UseVisualStyleBackColor = true;
			this.btnreportmode.Click += new global::System.EventHandler(this.btnreportmode_Click);
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			this.ControlBox = false;
			base.Controls.Add(this.btnreportmode);
			base.Controls.Add(this.btnstart);
			base.Controls.Add(this.btnact);
			base.Controls.Add(this.cmdbuy);
			base.Controls.Add(this.wbw);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "frmsell";
			base.ResumeLayout(false);
		}

		private Selection selection;

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.WebBrowser wbw;

		public global::System.Windows.Forms.Button cmdbuy;

		public global::System.Windows.Forms.Button btnact;

		public global::System.Windows.Forms.Button btnstart;

		public global::System.Windows.Forms.Button btnreportmode;
	}

	/// <summary>
	/// Borderless splash window whose two text lines callers fill through SetLine1 and SetLine2.
	/// </summary>
	public class frmsplash : global::System.Windows.Forms.Form
	{
		public frmsplash()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The timer is not enabled here; once a caller enables the public timersplash, the form
		/// closes on the first tick, one second later.
		/// </summary>
		private void timersplash_Tick(object sender, global::System.EventArgs e)
		{
			base.Close();
		}

		public void SetLine1(string s)
		{
			this.lblline1.Text = s;
		}

		public void SetLine2(string s)
		{
			this.lblline2.Text = s;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ELBELOR.frmsplash));
			this.pbsplash = new global::System.Windows.Forms.PictureBox();
			this.timersplash = new global::System.Windows.Forms.Timer(this.components);
			this.lblline1 = new global::System.Windows.Forms.Label();
			this.lblline2 = new global::System.Windows.Forms.Label();
			((global::System.ComponentModel.ISupportInitialize)this.pbsplash).BeginInit();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.pbsplash, "pbsplash");
			this.pbsplash.Name = "pbsplash";
			this.pbsplash.TabStop = false;
			this.timersplash.Interval = 1000;
			this.timersplash.Tick += new global::System.EventHandler(this.timersplash_Tick);
			componentResourceManager.ApplyResources(this.lblline1, "lblline1");
			this.lblline1.BackColor = global::System.Drawing.Color.White;
			this.lblline1.ForeColor = global::System.Drawing.Color.Gray;
			this.lblline1.Name = "lblline1";
			componentResourceManager.ApplyResources(this.lblline2, "lblline2");
			this.lblline2.BackColor = global::System.Drawing.Color.White;
			this.lblline2.ForeColor = global::System.Drawing.Color.Gray;
			this.lblline2.Name = "lblline2";
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.lblline2);
			base.Controls.Add(this.lblline1);
			base.Controls.Add(this.pbsplash);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.None;
			base.Name = "frmsplash";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((global::System.ComponentModel.ISupportInitialize)this.pbsplash).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private global::System.ComponentModel.IContainer components;

		public global::System.Windows.Forms.PictureBox pbsplash;

		public global::System.Windows.Forms.Timer timersplash;

		private global::System.Windows.Forms.Label lblline1;

		private global::System.Windows.Forms.Label lblline2;
	}

	/// <summary>
	/// Strongly typed accessor for the ELBELOR.GeneralRes resources embedded in this assembly.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal class GeneralRes
	{
		internal GeneralRes()
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Creates the ResourceManager on first use and reuses it after that.
				if (global::ELBELOR.GeneralRes.resourceMan == null)
				{
					global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("ELBELOR.GeneralRes", typeof(global::ELBELOR.GeneralRes).Assembly);
					global::ELBELOR.GeneralRes.resourceMan = resourceManager;
				}
				return global::ELBELOR.GeneralRes.resourceMan;
			}
		}

		/// <summary>
		/// While left null, lookups use the current UI culture.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return global::ELBELOR.GeneralRes.resourceCulture;
			}
			set
			{
				global::ELBELOR.GeneralRes.resourceCulture = value;
			}
		}

		internal static string Codes_txt
		{
			get
			{
				// Returns null if the resource is missing.
				return global::ELBELOR.GeneralRes.ResourceManager.GetString("Codes_txt", global::ELBELOR.GeneralRes.resourceCulture);
			}
		}

		internal static global::System.Drawing.Bitmap PicLogo
		{
			get
			{
				// The cast throws InvalidCastException if the resource exists but is not a Bitmap;
				// a missing resource yields null.
				object @object = global::ELBELOR.GeneralRes.ResourceManager.GetObject("PicLogo", global::ELBELOR.GeneralRes.resourceCulture);
				return (global::System.Drawing.Bitmap)@object;
			}
		}

		internal static global::System.Drawing.Bitmap Splash_Privolia
		{
			get
			{
				object @object = global::ELBELOR.GeneralRes.ResourceManager.GetObject("Splash_Privolia", global::ELBELOR.GeneralRes.resourceCulture);
				return (global::System.Drawing.Bitmap)@object;
			}
		}

		internal static global::System.Drawing.Bitmap Splash_Privolia_Lohn
		{
			get
			{
				object @object = global::ELBELOR.GeneralRes.ResourceManager.GetObject("Splash_Privolia_Lohn", global::ELBELOR.GeneralRes.resourceCulture);
				return (global::System.Drawing.Bitmap)@object;
			}
		}

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;
	}

	/// <summary>
	/// Topmost notice that counts down a 30-day window from MigrationStartDate and can launch the
	/// program at MigrationWizardPath.
	/// </summary>
	public class MigrationStatusForm : global::System.Windows.Forms.Form
	{
		public global::System.DateTime MigrationStartDate { get; }

		public string MigrationWizardPath { get; }

		public int MigrationDeadlineInDays { get; } = 30;

		public MigrationStatusForm(global::System.DateTime migrationStartDate, string migrationWizardPath)
		{
			this.MigrationStartDate = migrationStartDate;
			this.MigrationWizardPath = migrationWizardPath;
			this.InitializeComponent();
		}

		/// <summary>
		/// Builds the message as RTF when the form is first shown, so the day count reflects the
		/// clock at display time.
		/// </summary>
		private void MigrationStatusForm_Shown(object sender, global::System.EventArgs e)
		{
			global::System.DateTime dateTime = this.MigrationStartDate.AddDays((double)this.MigrationDeadlineInDays);
			// TimeSpan.Days truncates, so a deadline 4 days 23 hours away shows 4.
			global::System.TimeSpan timeSpan = dateTime - global::System.DateTime.Now;
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ELBELOR.MigrationStatusForm));
			global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder();
			// RTF header with a black and red color table; each pair of " \line " below leaves a
			// blank line between the four paragraphs.
			stringBuilder.Append("{\\rtf1\\ansi\\deff0 {\\colortbl;\\red0\\green0\\blue0;\\red255\\green0\\blue0;}");
			// Resource text is appended raw, so it must already be valid RTF;
			// [DateOfMigrationE-Mail] becomes the start date's long date string.
			stringBuilder.Append(componentResourceManager.GetString("message_line1").Replace("[DateOfMigrationE-Mail]", this.MigrationStartDate.Date.ToLongDateString()));
			stringBuilder.Append(" \\line ");
			stringBuilder.Append(" \\line ");
			// Past the deadline the count shows 0 instead of a negative number;
			// [CurrentDate+DaysLeft] is filled with the deadline date itself.
			stringBuilder.Append(componentResourceManager.GetString("message_line2").Replace("[DaysLeft]", (timeSpan.Days < 0) ? "0" : timeSpan.Days.ToString()).Replace("[CurrentDate+DaysLeft]", dateTime.Date.ToLongDateString()));
			stringBuilder.Append(" \\line ");
			stringBuilder.Append(" \\line ");
			stringBuilder.Append(componentResourceManager.GetString("message_line3"));
			stringBuilder.Append(" \\line ");
			stringBuilder.Append(" \\line ");
			stringBuilder.Append(componentResourceManager.GetString("message_line4"));
			stringBuilder.Append("}");
			this.message_richTextBox.Rtf = stringBuilder.ToString();
		}

		private void OK_button_Click(object sender, global::System.EventArgs e)
		{
			base.Close();
		}

		private void Migrate_button_Click(object sender, global::System.EventArgs e)
		{
			// Process.Start throws if the path cannot be started, and the form then stays open.
			global::System.Diagnostics.Process.Start(this.MigrationWizardPath);
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::ELBELOR.MigrationStatusForm));
			this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.header_label = new global::System.Windows.Forms.Label();
			this.OK_button = new global::System.Windows.Forms.Button();
			this.message_richTextBox = new global::System.Windows.Forms.RichTextBox();
			this.Migrate_button = new global::System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.header_label, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.message_richTextBox, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.OK_button, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.Migrate_button, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.SetColumnSpan(this.header_label, 2);
			componentResourceManager.ApplyResources(this.header_label, "header_label");
			this.header_label.Name = "header_label";
			componentResourceManager.ApplyResources(this.OK_button, "OK_button");
			this.OK_button.Name = "OK_button";
			this.OK_button.UseVisualStyleBackColor = true;
			this.OK_button.Click += new global::System.EventHandler(this.OK_button_Click);
			this.message_richTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
			this.tableLayoutPanel1.SetColumnSpan(this.message_richTextBox, 2);
			componentResourceManager.ApplyResources(this.message_richTextBox, "message_richTextBox");
			this.message_richTextBox.Name = "message_richTextBox";
			this.message_richTextBox.ReadOnly = true;
			this.message_richTextBox.TabStop = false;
			componentResourceManager.ApplyResources(this.Migrate_button, "Migrate_button");
			this.Migrate_button.Name = "Migrate_button";
			this.Migrate_button.UseVisualStyleBackColor = true;
			this.Migrate_button.Click += new global::System.EventHandler(this.Migrate_button_Click);
			componentResourceManager.ApplyResources(this, "$this");
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "MigrationStatusForm";
			this.TopMost = true;
			base.Shown += new global::System.EventHandler(this.MigrationStatusForm_Shown);
			this.tableLayoutPanel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		private global::System.Windows.Forms.Label header_label;

		private global::System.Windows.Forms.Button OK_button;

		private global::System.Windows.Forms.RichTextBox message_richTextBox;

		private global::System.Windows.Forms.Button Migrate_button;
	}

	public static class NetworkPathHelper
	{
		/// <summary>
		/// Converts a local or mapped-drive path to UNC form with two calls: the first asks for the
		/// required buffer size, the second fills an allocated buffer.
		/// </summary>
		public static string GetUncPath(string localPath)
		{
			// GetFullPath throws on invalid or empty input before any Windows call is made.
			localPath = global::System.IO.Path.GetFullPath(localPath);
			int bufferSize = 0;
			int result = global::ELBELOR.NetworkPathHelper.WNetGetUniversalName(localPath, UNIVERSAL_NAME_INFO_LEVEL, global::System.IntPtr.Zero, ref bufferSize);
			// With a zero buffer, ERROR_MORE_DATA (234) means bufferSize now holds the needed byte
			// count; any other code, such as one for a non-network drive, is logged and yields
			// null.
			if (result != ERROR_MORE_DATA)
			{
				global::ELBELOR.Log.Error("Error while converting local path to network for client number detection.", Array.Empty<object>());
				global::ELBELOR.Log.Error("Unable to determine buffer size.", Array.Empty<object>());
				global::ELBELOR.Log.Error("Error code: {0}", new object[] { result });
				return null;
			}
			global::System.IntPtr buffer = global::System.Runtime.InteropServices.Marshal.AllocHGlobal(bufferSize);
			string uniname;
			try
			{
				result = global::ELBELOR.NetworkPathHelper.WNetGetUniversalName(localPath, UNIVERSAL_NAME_INFO_LEVEL, buffer, ref bufferSize);
				// Returning null from inside try still runs the finally block that frees the
				// buffer.
				if (result != NO_ERROR)
				{
					global::ELBELOR.Log.Error("Error while converting local path to network for client number detection.", Array.Empty<object>());
					global::ELBELOR.Log.Error("Conversion failed. Not a network path?", Array.Empty<object>());
					global::ELBELOR.Log.Error("Error code: {0}", new object[] { result });
					return null;
				}
				// PtrToStructure copies the pointed-to string into a managed string, so it stays
				// valid after the buffer is freed.
				global::ELBELOR.NetworkPathHelper.UNIVERSAL_NAME_INFO nameInfo = global::System.Runtime.InteropServices.Marshal.PtrToStructure<global::ELBELOR.NetworkPathHelper.UNIVERSAL_NAME_INFO>(buffer);
				uniname = nameInfo.lpUniversalName;
			}
			finally
			{
				global::System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
			}
			return uniname;
		}

		[global::System.Runtime.InteropServices.DllImport("mpr.dll", EntryPoint = "WNetGetUniversalName", CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
		private static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, global::System.IntPtr lpBuffer, ref int lpBufferSize);

		/// <summary>
		/// Info level 1 selects the UNIVERSAL_NAME_INFO layout read after the second call.
		/// </summary>
		private const int UNIVERSAL_NAME_INFO_LEVEL = 1;

		private const int ERROR_MORE_DATA = 234;

		private const int NO_ERROR = 0;

		[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
		private struct UNIVERSAL_NAME_INFO
		{
			[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPTStr)]
			public string lpUniversalName;
		}
	}
}
