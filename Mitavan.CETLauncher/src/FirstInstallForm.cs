/*
 * Shows a borderless splash dialog while an installed instance finishes its first start, and
 * closes it once a marker file appears. The constructor loads the instance's startup arguments and
 * starts a 100 ms timer that checks for that marker under the instance's write folder. When the
 * marker is found, the timer handler stops itself and closes the form with OK. The static helper
 * returns true at once if the marker already exists; otherwise it shows the form modally. Hovering
 * a flag button previews the welcome heading in that language, using two lookup tables filled once
 * after the controls are built.
 */
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.CETLauncher.ApplicationLogic.Data;
using Mitavan.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Mitavan.CETLauncher
{
    public class FirstInstallForm : CETBaseForm
    {
        private System.Windows.Forms.Timer closeIfReadyTimer = new System.Windows.Forms.Timer();
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panel1;
        private Label labelDetails;
        private Label labelPleaseWaitWhile;
        private Label labelWelcomeToCETDesigner;
        private Panel panelSelectLanguage;
        private RadioButton radioFlagSweden;
        private RadioButton radioFlagUS;
        private RadioButton radioFlagDenmark;
        private RadioButton radioFlagNorway;
        private RadioButton radioFlagFinland;
        private RadioButton radioFlagUK;
        private RadioButton radioFlagGermany;
        private RadioButton radioFlagFrance;
        private RadioButton radioFlagSpain;
        private RadioButton radioFlagNetherlands;
        private RadioButton radioFlagChina;
        private RadioButton radioFlagJapan;
        private PictureBox pictureBoxSplash;

        InstalledInstance instance = null;
        /// <summary>
        /// Stays null when the instance is null, and in that case the marker check always returns
        /// false.
        /// </summary>
        CETStartupArguments startupArgs = null;
        public FirstInstallForm(InstalledInstance instance)
        {
            InitializeComponent();
            this.instance = instance;
            if (instance != null)
            {
                // Tries the load with false first, then with true, then falls back to a new
                // default object, so startupArgs is never null for a non-null instance.
                startupArgs = CETStartupArguments.LoadFromDisk(instance, false)
                    ?? CETStartupArguments.LoadFromDisk(instance, true)
                    ?? new CETStartupArguments(instance);
            }
            // The Windows Forms timer raises Tick on the UI thread, so the handler can set
            // DialogResult and call Close directly without marshalling.
            closeIfReadyTimer.Interval = 100;
            closeIfReadyTimer.Tick += CloseIfReadyTimer_Tick;
            closeIfReadyTimer.Start();
            // Must run after InitializeComponent, because the lookup is keyed on the radio button
            // instances that it creates.
            initLocalize();
        }

        /// <summary>
        /// The outer key is a text id such as "welcomeTo"; the inner dictionary maps a language
        /// code to that text.
        /// </summary>
        DictionaryEx<string, DictionaryEx<string, string>> translations = new DictionaryEx<string, DictionaryEx<string, string>>();

        /// <summary>
        /// Maps each flag button to the language code used as the inner key in translations.
        /// </summary>
        DictionaryEx<RadioButton, string> radioLangLookup = new DictionaryEx<RadioButton, string>();
        void initLocalize()
        {
            radioLangLookup.AddIfNew(radioFlagChina, "chinese");
            radioLangLookup.AddIfNew(radioFlagDenmark, "danish");
            radioLangLookup.AddIfNew(radioFlagFinland, "finnish");
            radioLangLookup.AddIfNew(radioFlagFrance, "french");
            radioLangLookup.AddIfNew(radioFlagGermany, "german");
            radioLangLookup.AddIfNew(radioFlagJapan, "japanese");
            radioLangLookup.AddIfNew(radioFlagNetherlands, "dutch");
            radioLangLookup.AddIfNew(radioFlagNorway, "norwegian");
            radioLangLookup.AddIfNew(radioFlagSpain, "spanish");
            radioLangLookup.AddIfNew(radioFlagSweden, "swedish");
            radioLangLookup.AddIfNew(radioFlagUK, "englishuk");
            radioLangLookup.AddIfNew(radioFlagUS, "english");

            // These keys must match the codes in radioLangLookup, or previewLanguage finds no text
            // and leaves the label unchanged.
            var welcomeTo = new DictionaryEx<string, string>();
            welcomeTo.AddIfNew("english", "Welcome to CET");
            welcomeTo.AddIfNew("swedish", "Välkommen till CET");
            welcomeTo.AddIfNew("norwegian", "Velkommen til CET");
            welcomeTo.AddIfNew("danish", "Velkommen til CET");
            welcomeTo.AddIfNew("spanish", "Bienvenido a CET");
            welcomeTo.AddIfNew("french", "Bienvenue à CET");
            welcomeTo.AddIfNew("chinese", "欢迎来到 CET");
            welcomeTo.AddIfNew("german", "Willkommen zu CET");
            welcomeTo.AddIfNew("dutch", "Welkom bij CET");
            welcomeTo.AddIfNew("finnish", "Tervetuloa CET");
            welcomeTo.AddIfNew("englishuk", "Welcome to CET");
            welcomeTo.AddIfNew("japanese", "CET へようこそ");

            translations.AddIfNew("welcomeTo", welcomeTo);
        }

        void CloseIfReadyTimer_Tick(object sender, EventArgs e)
        {
            if (FirstInstallCompleted())
            {
                // The timer is stopped before closing so that no further tick repeats the check
                // and the close.
                closeIfReadyTimer.Stop();
                // Setting DialogResult to OK makes ShowDialog in the static helper return OK,
                // which the helper reports as true.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The application marks its finished first start with cet.designer.first-started in the
        /// write folder's data folder.
        /// </summary>
        public bool FirstInstallCompleted()
        {
            // Path.Combine joins the three parts, so a write folder W gives
            // W\data\cet.designer.first-started.
            return startupArgs != null && System.IO.File.Exists(System.IO.Path.Combine(startupArgs.GetWriteFolder(), "data", "cet.designer.first-started"));
        }

        public static bool FirstInstallCompleted(InstalledInstance instance)
        {
            // The using block disposes the form, and its Dispose override also disposes the
            // polling timer.
            using (FirstInstallForm fif = new FirstInstallForm(instance))
            {
                if (!fif.FirstInstallCompleted())
                {
                    // Blocks until the timer closes the form with OK, or until the form is closed
                    // some other way.
                    return fif.ShowDialog() == DialogResult.OK;
                }
                return true;
            }
        }

        private void previewLanguage(RadioButton radioFlag)
        {
            var lang = radioLangLookup.GetValueOrDefault(radioFlag);
            var dict = translations.GetValueOrDefault("welcomeTo");
            // A null button, a button with no language, or a missing text table leaves the label's
            // current text as it is.
            if (lang != null && dict != null)
            {
                var welcomeText = dict.GetValueOrDefault(lang);
                if (welcomeText != null)
                    labelWelcomeToCETDesigner.Text = welcomeText;
            }
        }

        private void radioFlag_MouseEnter(object sender, EventArgs e)
        {
            // The as cast gives null for a sender that is not a RadioButton, which previewLanguage
            // treats like a mouse leave.
            previewLanguage(sender as RadioButton);
        }

        private void radioFlag_MouseLeave(object sender, EventArgs e)
        {
            // Passing null changes nothing, so the heading keeps the last previewed language after
            // the pointer leaves.
            previewLanguage(null);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The timer is not added to components, so it has to be disposed separately here.
            if (disposing)
            {
                closeIfReadyTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxSplash = new System.Windows.Forms.PictureBox();
            this.panelSelectLanguage = new System.Windows.Forms.Panel();
            this.radioFlagJapan = new System.Windows.Forms.RadioButton();
            this.radioFlagChina = new System.Windows.Forms.RadioButton();
            this.radioFlagNetherlands = new System.Windows.Forms.RadioButton();
            this.radioFlagSpain = new System.Windows.Forms.RadioButton();
            this.radioFlagFrance = new System.Windows.Forms.RadioButton();
            this.radioFlagGermany = new System.Windows.Forms.RadioButton();
            this.radioFlagUK = new System.Windows.Forms.RadioButton();
            this.radioFlagFinland = new System.Windows.Forms.RadioButton();
            this.radioFlagNorway = new System.Windows.Forms.RadioButton();
            this.radioFlagDenmark = new System.Windows.Forms.RadioButton();
            this.radioFlagUS = new System.Windows.Forms.RadioButton();
            this.radioFlagSweden = new System.Windows.Forms.RadioButton();
            this.labelPleaseWaitWhile = new System.Windows.Forms.Label();
            this.labelWelcomeToCETDesigner = new System.Windows.Forms.Label();
            this.labelDetails = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSplash)).BeginInit();
            this.panelSelectLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::Mitavan.CETLauncher.Properties.Resources.installer_background;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pictureBoxSplash);
            this.panel1.Controls.Add(this.panelSelectLanguage);
            this.panel1.Controls.Add(this.labelPleaseWaitWhile);
            this.panel1.Controls.Add(this.labelWelcomeToCETDesigner);
            this.panel1.Controls.Add(this.labelDetails);
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(850, 550);
            this.panel1.TabIndex = 2;
            // 
            // pictureBoxSplash
            // 
            this.pictureBoxSplash.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxSplash.Image = global::Mitavan.CETLauncher.Properties.Resources.first_install_splash01;
            this.pictureBoxSplash.Location = new System.Drawing.Point(47, 137);
            this.pictureBoxSplash.Name = "pictureBoxSplash";
            this.pictureBoxSplash.Size = new System.Drawing.Size(753, 281);
            this.pictureBoxSplash.TabIndex = 6;
            this.pictureBoxSplash.TabStop = false;
            // 
            // panelSelectLanguage
            // 
            this.panelSelectLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSelectLanguage.Controls.Add(this.radioFlagJapan);
            this.panelSelectLanguage.Controls.Add(this.radioFlagChina);
            this.panelSelectLanguage.Controls.Add(this.radioFlagNetherlands);
            this.panelSelectLanguage.Controls.Add(this.radioFlagSpain);
            this.panelSelectLanguage.Controls.Add(this.radioFlagFrance);
            this.panelSelectLanguage.Controls.Add(this.radioFlagGermany);
            this.panelSelectLanguage.Controls.Add(this.radioFlagUK);
            this.panelSelectLanguage.Controls.Add(this.radioFlagFinland);
            this.panelSelectLanguage.Controls.Add(this.radioFlagNorway);
            this.panelSelectLanguage.Controls.Add(this.radioFlagDenmark);
            this.panelSelectLanguage.Controls.Add(this.radioFlagUS);
            this.panelSelectLanguage.Controls.Add(this.radioFlagSweden);
            this.panelSelectLanguage.Location = new System.Drawing.Point(467, 74);
            this.panelSelectLanguage.Name = "panelSelectLanguage";
            this.panelSelectLanguage.Size = new System.Drawing.Size(348, 32);
            this.panelSelectLanguage.TabIndex = 5;
            // 
            // radioFlagJapan
            // 
            this.radioFlagJapan.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagJapan.AutoSize = true;
            this.radioFlagJapan.FlatAppearance.BorderSize = 0;
            this.radioFlagJapan.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagJapan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagJapan.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_japan;
            this.radioFlagJapan.Location = new System.Drawing.Point(311, 3);
            this.radioFlagJapan.Name = "radioFlagJapan";
            this.radioFlagJapan.Size = new System.Drawing.Size(22, 17);
            this.radioFlagJapan.TabIndex = 11;
            this.radioFlagJapan.UseVisualStyleBackColor = true;
            this.radioFlagJapan.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagJapan.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagChina
            // 
            this.radioFlagChina.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagChina.AutoSize = true;
            this.radioFlagChina.FlatAppearance.BorderSize = 0;
            this.radioFlagChina.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagChina.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagChina.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_china;
            this.radioFlagChina.Location = new System.Drawing.Point(283, 3);
            this.radioFlagChina.Name = "radioFlagChina";
            this.radioFlagChina.Size = new System.Drawing.Size(22, 17);
            this.radioFlagChina.TabIndex = 10;
            this.radioFlagChina.UseVisualStyleBackColor = true;
            this.radioFlagChina.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagChina.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagNetherlands
            // 
            this.radioFlagNetherlands.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagNetherlands.AutoSize = true;
            this.radioFlagNetherlands.FlatAppearance.BorderSize = 0;
            this.radioFlagNetherlands.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagNetherlands.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagNetherlands.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_netherlands;
            this.radioFlagNetherlands.Location = new System.Drawing.Point(255, 3);
            this.radioFlagNetherlands.Name = "radioFlagNetherlands";
            this.radioFlagNetherlands.Size = new System.Drawing.Size(22, 17);
            this.radioFlagNetherlands.TabIndex = 9;
            this.radioFlagNetherlands.UseVisualStyleBackColor = true;
            this.radioFlagNetherlands.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagNetherlands.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagSpain
            // 
            this.radioFlagSpain.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagSpain.AutoSize = true;
            this.radioFlagSpain.FlatAppearance.BorderSize = 0;
            this.radioFlagSpain.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagSpain.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagSpain.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_spain;
            this.radioFlagSpain.Location = new System.Drawing.Point(227, 3);
            this.radioFlagSpain.Name = "radioFlagSpain";
            this.radioFlagSpain.Size = new System.Drawing.Size(22, 17);
            this.radioFlagSpain.TabIndex = 8;
            this.radioFlagSpain.UseVisualStyleBackColor = true;
            this.radioFlagSpain.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagSpain.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagFrance
            // 
            this.radioFlagFrance.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagFrance.AutoSize = true;
            this.radioFlagFrance.FlatAppearance.BorderSize = 0;
            this.radioFlagFrance.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagFrance.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagFrance.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_france;
            this.radioFlagFrance.Location = new System.Drawing.Point(199, 3);
            this.radioFlagFrance.Name = "radioFlagFrance";
            this.radioFlagFrance.Size = new System.Drawing.Size(22, 17);
            this.radioFlagFrance.TabIndex = 7;
            this.radioFlagFrance.UseVisualStyleBackColor = true;
            this.radioFlagFrance.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagFrance.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagGermany
            // 
            this.radioFlagGermany.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagGermany.AutoSize = true;
            this.radioFlagGermany.FlatAppearance.BorderSize = 0;
            this.radioFlagGermany.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagGermany.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagGermany.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_germany;
            this.radioFlagGermany.Location = new System.Drawing.Point(171, 3);
            this.radioFlagGermany.Name = "radioFlagGermany";
            this.radioFlagGermany.Size = new System.Drawing.Size(22, 17);
            this.radioFlagGermany.TabIndex = 6;
            this.radioFlagGermany.UseVisualStyleBackColor = true;
            this.radioFlagGermany.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagGermany.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagUK
            // 
            this.radioFlagUK.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagUK.AutoSize = true;
            this.radioFlagUK.FlatAppearance.BorderSize = 0;
            this.radioFlagUK.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagUK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagUK.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_uk;
            this.radioFlagUK.Location = new System.Drawing.Point(31, 3);
            this.radioFlagUK.Name = "radioFlagUK";
            this.radioFlagUK.Size = new System.Drawing.Size(22, 17);
            this.radioFlagUK.TabIndex = 5;
            this.radioFlagUK.UseVisualStyleBackColor = true;
            this.radioFlagUK.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagUK.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagFinland
            // 
            this.radioFlagFinland.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagFinland.AutoSize = true;
            this.radioFlagFinland.FlatAppearance.BorderSize = 0;
            this.radioFlagFinland.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagFinland.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagFinland.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_finland;
            this.radioFlagFinland.Location = new System.Drawing.Point(87, 3);
            this.radioFlagFinland.Name = "radioFlagFinland";
            this.radioFlagFinland.Size = new System.Drawing.Size(22, 17);
            this.radioFlagFinland.TabIndex = 4;
            this.radioFlagFinland.UseVisualStyleBackColor = true;
            this.radioFlagFinland.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagFinland.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagNorway
            // 
            this.radioFlagNorway.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagNorway.AutoSize = true;
            this.radioFlagNorway.FlatAppearance.BorderSize = 0;
            this.radioFlagNorway.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagNorway.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagNorway.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_norway;
            this.radioFlagNorway.Location = new System.Drawing.Point(115, 3);
            this.radioFlagNorway.Name = "radioFlagNorway";
            this.radioFlagNorway.Size = new System.Drawing.Size(22, 17);
            this.radioFlagNorway.TabIndex = 3;
            this.radioFlagNorway.UseVisualStyleBackColor = true;
            this.radioFlagNorway.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagNorway.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagDenmark
            // 
            this.radioFlagDenmark.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagDenmark.AutoSize = true;
            this.radioFlagDenmark.FlatAppearance.BorderSize = 0;
            this.radioFlagDenmark.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagDenmark.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagDenmark.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_denmark;
            this.radioFlagDenmark.Location = new System.Drawing.Point(143, 3);
            this.radioFlagDenmark.Name = "radioFlagDenmark";
            this.radioFlagDenmark.Size = new System.Drawing.Size(22, 17);
            this.radioFlagDenmark.TabIndex = 2;
            this.radioFlagDenmark.UseVisualStyleBackColor = true;
            this.radioFlagDenmark.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagDenmark.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagUS
            // 
            this.radioFlagUS.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagUS.AutoSize = true;
            this.radioFlagUS.Checked = true;
            this.radioFlagUS.FlatAppearance.BorderSize = 0;
            this.radioFlagUS.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagUS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagUS.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_us;
            this.radioFlagUS.Location = new System.Drawing.Point(3, 3);
            this.radioFlagUS.Name = "radioFlagUS";
            this.radioFlagUS.Size = new System.Drawing.Size(22, 17);
            this.radioFlagUS.TabIndex = 1;
            this.radioFlagUS.TabStop = true;
            this.radioFlagUS.UseVisualStyleBackColor = true;
            this.radioFlagUS.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagUS.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // radioFlagSweden
            // 
            this.radioFlagSweden.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioFlagSweden.AutoSize = true;
            this.radioFlagSweden.FlatAppearance.BorderSize = 0;
            this.radioFlagSweden.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.radioFlagSweden.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioFlagSweden.Image = global::Mitavan.CETLauncher.Properties.Resources.flag_small_sweden;
            this.radioFlagSweden.Location = new System.Drawing.Point(59, 3);
            this.radioFlagSweden.Name = "radioFlagSweden";
            this.radioFlagSweden.Size = new System.Drawing.Size(22, 17);
            this.radioFlagSweden.TabIndex = 0;
            this.radioFlagSweden.UseVisualStyleBackColor = true;
            this.radioFlagSweden.MouseEnter += new System.EventHandler(this.radioFlag_MouseEnter);
            this.radioFlagSweden.MouseLeave += new System.EventHandler(this.radioFlag_MouseLeave);
            // 
            // labelPleaseWaitWhile
            // 
            this.labelPleaseWaitWhile.AutoSize = true;
            this.labelPleaseWaitWhile.Location = new System.Drawing.Point(44, 108);
            this.labelPleaseWaitWhile.Name = "labelPleaseWaitWhile";
            this.labelPleaseWaitWhile.Size = new System.Drawing.Size(373, 13);
            this.labelPleaseWaitWhile.TabIndex = 4;
            this.labelPleaseWaitWhile.Text = "Please wait while your Extensions are being downloaded and installed.";
            // 
            // labelWelcomeToCETDesigner
            // 
            this.labelWelcomeToCETDesigner.AutoSize = true;
            this.labelWelcomeToCETDesigner.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.labelWelcomeToCETDesigner.Location = new System.Drawing.Point(42, 74);
            this.labelWelcomeToCETDesigner.Name = "labelWelcomeToCETDesigner";
            this.labelWelcomeToCETDesigner.Size = new System.Drawing.Size(154, 25);
            this.labelWelcomeToCETDesigner.TabIndex = 3;
            this.labelWelcomeToCETDesigner.Text = "Welcome to CET!";
            // 
            // labelDetails
            // 
            this.labelDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDetails.Location = new System.Drawing.Point(47, 455);
            this.labelDetails.Name = "labelDetails";
            this.labelDetails.Size = new System.Drawing.Size(753, 33);
            this.labelDetails.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(47, 491);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(753, 14);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            this.progressBar1.Value = 50;
            // 
            // FirstInstallForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(850, 550);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FirstInstallForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CET Launcher";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSplash)).EndInit();
            this.panelSelectLanguage.ResumeLayout(false);
            this.panelSelectLanguage.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
