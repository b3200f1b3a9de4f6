/*
 * Shows the server URL, API key, culture and start option in a borderless, always-on-top WinForms
 * dialog. Button presses are passed on through the OnSave, OnClose and OnCheckConnection events,
 * and the form does not act on them itself. Its subscriber fills it with UpdateView, reads it back
 * with GetModel (which validates first and returns null on bad input), and toggles IsBusy around
 * long work. The configuration last passed to UpdateView is kept so GetModel can carry over the
 * two flags that have no control.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Selravik.Core.Helpers;
using Selravik.Neon.Client.Configuration.Models;
using Selravik.Neon.Client.Configuration.Services;

namespace Selravik.Neon.Client.Configuration.Presentation
{
    public class ConfigurationFormView : Form, IConfigurationFormView
    {
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        private CheckBox _startArgonDevice;
        private ComboBox _culture;
        private Label _cultureLabel;
        private Label _titleLabel;
        private Panel panel1;
        private Panel panel2;
        private Label _version;
        private Button _closeButton;
        private Button _saveButton;
        private Button _checkConnectionButton;
        private Label _apiKeyLabel;
        private TextBox _apiKey;
        private Label _serverUrlLabel;
        private TextBox _serverUrl;
        private Models.Configuration? _configuration;

        public ConfigurationFormView()
        {
            InitializeComponent();
            SetTexts();
        }

        public event EventHandler? OnSave;
        public event EventHandler? OnClose;
        public event EventHandler? OnCheckConnection;

        /// <summary>
        /// Write-only. True shows the wait cursor and disables every input and button, including
        /// close, so the user can neither edit nor leave the form while work runs.
        /// </summary>
        public bool IsBusy
        {
            set
            {
                Cursor = value ? Cursors.WaitCursor : Cursors.Default;
                _saveButton.Enabled = !value;
                _closeButton.Enabled = !value;
                _apiKey.Enabled = !value;
                _serverUrl.Enabled = !value;
                _checkConnectionButton.Enabled = !value;
                _culture.Enabled = !value;
                _startArgonDevice.Enabled = !value;
            }
        }

        public bool StartArgonDevice => _startArgonDevice.Checked;

        /// <summary>
        /// With no stored culture, the culture box falls back to the system-culture entry. The
        /// start checkbox keeps its designer default of checked unless skipStartArgonDevice is
        /// true; in that case it is unchecked and hidden, which also makes StartArgonDevice false.
        /// </summary>
        public void UpdateView(Models.Configuration configuration, bool skipStartArgonDevice)
        {
            _configuration = configuration;
            _serverUrl.Text = configuration.ServerUrl;
            _apiKey.Text = configuration.ApiKey;

            if (string.IsNullOrEmpty(configuration.Culture))
            {
                _culture.SelectedItem = Resources.UseSystemCulture;
            }
            else
            {
                _culture.SelectedItem = configuration.Culture;
            }

            if (skipStartArgonDevice)
            {
                _startArgonDevice.Checked = false;
                _startArgonDevice.Visible = false;
            }
        }

        /// <summary>
        /// ValidateUi shows its own warning, so a null result means the user has already been told
        /// why.
        /// </summary>
        public Models.Configuration? GetModel()
        {
            if (!ValidateUi())
            {
                return null;
            }

            var culture = _culture.SelectedItem?.ToString() ?? "";
            // The system-culture entry maps back to an empty string: picking it yields Culture "",
            // while picking "fr" yields "fr".
            if (culture == Resources.UseSystemCulture)
            {
                culture = "";
            }

            return new Models.Configuration
            {
                ServerUrl = _serverUrl.Text,
                ApiKey = _apiKey.Text,
                Culture = culture,
                // The two flags have no input in the form; they keep the shown values.
                DisplayProcessWindowOnChangesOnly = _configuration?.DisplayProcessWindowOnChangesOnly ?? false,
                DoNotUpdateDevicesAfterSessionUnlock = _configuration?.DoNotUpdateDevicesAfterSessionUnlock ?? false
            };
        }

        /// <summary>
        /// Button2 is Cancel, so pressing Enter does not confirm by accident.
        /// </summary>
        public DialogResult ShowConfirmDialog(string text)
        {
            return MessageBox.Show(this, text,
                Resources.MessageBoxTitle,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2);
        }

        public void ShowMessageBox(string text, bool isWarning)
        {
            MessageBox.Show(this, text,
                Resources.MessageBoxTitle,
                MessageBoxButtons.OK,
                isWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Information
            );
        }

        /// <summary>
        /// The start position must be set to Manual because the designer sets CenterScreen, which
        /// would otherwise override these bounds when the form is shown.
        /// </summary>
        public void SetBounds(Rectangle windowBounds)
        {
            StartPosition = FormStartPosition.Manual;
            Bounds = windowBounds;
        }

        private void SetTexts()
        {
            _version.Text = new VersionHelper().GetFullProductInformation();
            _cultureLabel.Text = Resources.CultureLabel;
            _titleLabel.Text = Resources.Title;
            _saveButton.Text = Resources.SaveButton;
            _checkConnectionButton.Text = Resources.CheckConnectionButton;
            _apiKeyLabel.Text = Resources.ApiKeyLabel;
            _serverUrlLabel.Text = Resources.ServerUrlLabel;
            _startArgonDevice.Text = Resources.StartArgonDeviceLabel;
            // Inserted at index 0 so the system option comes before the fixed culture codes added
            // in InitializeComponent. SetTexts must run after InitializeComponent, which creates
            // this box.
            _culture.Items.Insert(0, Resources.UseSystemCulture);
            Text = Resources.Title;
        }

        /// <summary>
        /// Checks the server URL before the API key and stops at the first failure, focusing that
        /// field.
        /// </summary>
        private bool ValidateUi()
        {
            if (string.IsNullOrEmpty(_serverUrl.Text) || !IsValidUrl(_serverUrl.Text))
            {
                ShowMessageBox(Resources.ServerUrlInvalid, isWarning: true);
                _serverUrl.Focus();
                return false;
            }

            if (string.IsNullOrEmpty(_apiKey.Text))
            {
                ShowMessageBox(Resources.ApiKeyInvalid, isWarning: true);
                _apiKey.Focus();
                return false;
            }

            return true;
        }

        private bool IsValidUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            return Uri.TryCreate(url, UriKind.Absolute, out var uriResult)
                   && (uriResult.Scheme == "http" || uriResult.Scheme == "https");
        }

        private void SaveClick(object sender, EventArgs e)
        {
            OnSave?.Invoke(this, EventArgs.Empty);
        }

        private void CheckConnectionClick(object sender, EventArgs e)
        {
            OnCheckConnection?.Invoke(this, EventArgs.Empty);
        }

        private void CloseClick(object sender, EventArgs e)
        {
            OnClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The form has no border or caption, so a left press on the title label is handed to
        /// Windows as a press on the caption, which lets the user drag the window. Mouse capture is
        /// released first so the label does not keep the mouse.
        /// </summary>
        private void TitleLabelMouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Release mouse capture so form can be moved
                ReleaseCapture();

                // Send message to move the form
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }

        #region Designer
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationFormView));
            panel1 = new Panel();
            panel2 = new Panel();
            _startArgonDevice = new CheckBox();
            _culture = new ComboBox();
            _cultureLabel = new Label();
            _titleLabel = new Label();
            _closeButton = new Button();
            _saveButton = new Button();
            _checkConnectionButton = new Button();
            _apiKeyLabel = new Label();
            _apiKey = new TextBox();
            _serverUrlLabel = new Label();
            _serverUrl = new TextBox();
            _version = new Label();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.BackgroundImage = ((Image)(resources.GetObject("panel1.BackgroundImage")));
            panel1.BackgroundImageLayout = ImageLayout.Zoom;
            panel1.Location = new Point(24, 32);
            panel1.Name = "panel1";
            panel1.Size = new Size(270, 50);
            panel1.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.BackColor = Color.Transparent;
            panel2.BorderStyle = BorderStyle.FixedSingle;
            panel2.Controls.Add(panel1);
            panel2.Controls.Add(_startArgonDevice);
            panel2.Controls.Add(_culture);
            panel2.Controls.Add(_cultureLabel);
            panel2.Controls.Add(_titleLabel);
            panel2.Controls.Add(_closeButton);
            panel2.Controls.Add(_saveButton);
            panel2.Controls.Add(_checkConnectionButton);
            panel2.Controls.Add(_apiKeyLabel);
            panel2.Controls.Add(_apiKey);
            panel2.Controls.Add(_serverUrlLabel);
            panel2.Controls.Add(_serverUrl);
            panel2.Controls.Add(_version);
            panel2.Dock = DockStyle.Fill;
            panel2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(712, 450);
            panel2.TabIndex = 1;
            // 
            // _startArgonDevice
            // 
            _startArgonDevice.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _startArgonDevice.Checked = true;
            _startArgonDevice.CheckState = CheckState.Checked;
            _startArgonDevice.Location = new Point(366, 363);
            _startArgonDevice.Name = "_startArgonDevice";
            _startArgonDevice.Size = new Size(314, 29);
            _startArgonDevice.TabIndex = 5;
            _startArgonDevice.Text = "_startArgonDevice";
            _startArgonDevice.UseVisualStyleBackColor = true;
            // 
            // _culture
            // 
            _culture.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _culture.DropDownStyle = ComboBoxStyle.DropDownList;
            _culture.FormattingEnabled = true;
            _culture.Items.AddRange(new object[] { "de", "en", "fr", "it" });
            _culture.Location = new Point(354, 194);
            _culture.Name = "_culture";
            _culture.Size = new Size(326, 28);
            _culture.TabIndex = 4;
            // 
            // _cultureLabel
            // 
            _cultureLabel.AutoSize = true;
            _cultureLabel.Location = new Point(23, 197);
            _cultureLabel.Name = "_cultureLabel";
            _cultureLabel.Size = new Size(96, 20);
            _cultureLabel.TabIndex = 12;
            _cultureLabel.Text = "_cultureLabel";
            // 
            // _titleLabel
            // 
            _titleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _titleLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _titleLabel.Location = new Point(27, 4);
            _titleLabel.Margin = new Padding(0);
            _titleLabel.Name = "_titleLabel";
            _titleLabel.Size = new Size(653, 25);
            _titleLabel.TabIndex = 9;
            _titleLabel.Text = "_titleLabel";
            _titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            _titleLabel.MouseDown += TitleLabelMouseDown;
            // 
            // _closeButton
            // 
            _closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _closeButton.BackColor = Color.White;
            _closeButton.FlatAppearance.BorderSize = 0;
            _closeButton.FlatStyle = FlatStyle.Flat;
            _closeButton.Location = new Point(683, 3);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(24, 23);
            _closeButton.TabIndex = 8;
            _closeButton.TabStop = false;
            _closeButton.Text = "❌";
            _closeButton.UseVisualStyleBackColor = false;
            _closeButton.Click += CloseClick;
            // 
            // _saveButton
            // 
            _saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _saveButton.Location = new Point(528, 398);
            _saveButton.Name = "_saveButton";
            _saveButton.Size = new Size(152, 39);
            _saveButton.TabIndex = 7;
            _saveButton.Text = "_saveButton";
            _saveButton.UseVisualStyleBackColor = true;
            _saveButton.Click += SaveClick;
            // 
            // _checkConnectionButton
            // 
            _checkConnectionButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _checkConnectionButton.Location = new Point(366, 398);
            _checkConnectionButton.Name = "_checkConnectionButton";
            _checkConnectionButton.Size = new Size(152, 39);
            _checkConnectionButton.TabIndex = 6;
            _checkConnectionButton.Text = "_checkConnectionButton";
            _checkConnectionButton.UseVisualStyleBackColor = true;
            _checkConnectionButton.Click += CheckConnectionClick;
            // 
            // _apiKeyLabel
            // 
            _apiKeyLabel.AutoSize = true;
            _apiKeyLabel.Location = new Point(24, 167);
            _apiKeyLabel.Name = "_apiKeyLabel";
            _apiKeyLabel.Size = new Size(96, 20);
            _apiKeyLabel.TabIndex = 5;
            _apiKeyLabel.Text = "_apiKeyLabel";
            // 
            // _apiKey
            // 
            _apiKey.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _apiKey.Location = new Point(354, 164);
            _apiKey.Name = "_apiKey";
            _apiKey.PasswordChar = '•';
            _apiKey.Size = new Size(326, 27);
            _apiKey.TabIndex = 2;
            // 
            // _serverUrlLabel
            // 
            _serverUrlLabel.AutoSize = true;
            _serverUrlLabel.Location = new Point(24, 137);
            _serverUrlLabel.Name = "_serverUrlLabel";
            _serverUrlLabel.Size = new Size(109, 20);
            _serverUrlLabel.TabIndex = 3;
            _serverUrlLabel.Text = "_serverUrlLabel";
            // 
            // _serverUrl
            // 
            _serverUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _serverUrl.Location = new Point(354, 134);
            _serverUrl.Name = "_serverUrl";
            _serverUrl.Size = new Size(326, 27);
            _serverUrl.TabIndex = 1;
            // 
            // _version
            // 
            _version.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _version.AutoSize = true;
            _version.Font = new Font("Segoe UI", 7F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _version.Location = new Point(27, 412);
            _version.Name = "_version";
            _version.Size = new Size(50, 15);
            _version.TabIndex = 0;
            _version.Text = "_version";
            // 
            // ConfigurationFormView
            // 
            AutoScaleDimensions = new SizeF(11F, 28F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(712, 450);
            ControlBox = false;
            Controls.Add(panel2);
            Font = new Font("Segoe UI", 12F);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigurationFormView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The explicit implementation routes the interface's Close to Form.Close.
        /// </summary>
        void IConfigurationFormView.Close() => Close();
    }
}
