namespace solsaRo
{
    partial class MainForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.lbAppName = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.gpDragDrop = new System.Windows.Forms.GroupBox();
            this.pnDragDrop = new System.Windows.Forms.Panel();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiDoOeffnen = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTest = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTestEMail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiTestDrucken = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDoKonfigurieren = new System.Windows.Forms.ToolStripMenuItem();
            this.tssBeenden = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiDoBeenden = new System.Windows.Forms.ToolStripMenuItem();
            this.btnEinstellungen = new System.Windows.Forms.Button();
            this.btnCheckTasks = new System.Windows.Forms.Button();
            this.btnImpressum = new System.Windows.Forms.Button();
            this.lMode = new System.Windows.Forms.Label();
            this.btnShowLogs = new System.Windows.Forms.Button();
            this.tsmiTerminErstellen = new System.Windows.Forms.ToolStripMenuItem();
            this.gpDragDrop.SuspendLayout();
            this.notifyContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbAppName
            // 
            this.lbAppName.AutoSize = true;
            this.lbAppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAppName.Location = new System.Drawing.Point(12, 9);
            this.lbAppName.Name = "lbAppName";
            this.lbAppName.Size = new System.Drawing.Size(102, 13);
            this.lbAppName.TabIndex = 0;
            this.lbAppName.Text = "solsaRo";
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.Location = new System.Drawing.Point(12, 36);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(63, 13);
            this.lbVersion.TabIndex = 1;
            this.lbVersion.Text = "Version: 1.1";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbStatus.Location = new System.Drawing.Point(12, 130);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(153, 13);
            this.lbStatus.TabIndex = 3;
            this.lbStatus.Text = "Status: NICHT verbunden";
            // 
            // gpDragDrop
            // 
            this.gpDragDrop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpDragDrop.Controls.Add(this.pnDragDrop);
            this.gpDragDrop.Location = new System.Drawing.Point(12, 328);
            this.gpDragDrop.Name = "gpDragDrop";
            this.gpDragDrop.Size = new System.Drawing.Size(442, 45);
            this.gpDragDrop.TabIndex = 4;
            this.gpDragDrop.TabStop = false;
            this.gpDragDrop.Text = "Drag&&Drop Bereich";
            // 
            // pnDragDrop
            // 
            this.pnDragDrop.AllowDrop = true;
            this.pnDragDrop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnDragDrop.Location = new System.Drawing.Point(3, 16);
            this.pnDragDrop.Name = "pnDragDrop";
            this.pnDragDrop.Size = new System.Drawing.Size(436, 26);
            this.pnDragDrop.TabIndex = 0;
            this.pnDragDrop.DragDrop += new System.Windows.Forms.DragEventHandler(this.pnDragDrop_DragDrop);
            this.pnDragDrop.DragOver += new System.Windows.Forms.DragEventHandler(this.pnDragDrop_DragOver);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.notifyContextMenu;
            this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
            this.notifyIcon.Text = "solsaRo";
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
            // 
            // notifyContextMenu
            // 
            this.notifyContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDoOeffnen,
            this.tsmiTest,
            this.tsmiDoKonfigurieren,
            this.tssBeenden,
            this.tsmiDoBeenden});
            this.notifyContextMenu.Name = "notifyContextMenu";
            this.notifyContextMenu.Size = new System.Drawing.Size(181, 120);
            // 
            // tsmiDoOeffnen
            // 
            this.tsmiDoOeffnen.Image = global::solsaRo.Properties.Resources.form_yellow;
            this.tsmiDoOeffnen.Name = "tsmiDoOeffnen";
            this.tsmiDoOeffnen.Size = new System.Drawing.Size(180, 22);
            this.tsmiDoOeffnen.Text = "Öffnen";
            this.tsmiDoOeffnen.Click += new System.EventHandler(this.tsmiDoOeffnen_Click);
            // 
            // tsmiTest
            // 
            this.tsmiTest.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiTestEMail,
            this.tsmiTerminErstellen,
            this.tsmiTestDrucken});
            this.tsmiTest.Name = "tsmiTest";
            this.tsmiTest.Size = new System.Drawing.Size(180, 22);
            this.tsmiTest.Text = "Test";
            // 
            // tsmiTestEMail
            // 
            this.tsmiTestEMail.Name = "tsmiTestEMail";
            this.tsmiTestEMail.Size = new System.Drawing.Size(180, 22);
            this.tsmiTestEMail.Text = "E-Mail erstellen";
            this.tsmiTestEMail.Click += new System.EventHandler(this.tsmiTestEMail_Click);
            // 
            // tsmiTestDrucken
            // 
            this.tsmiTestDrucken.Name = "tsmiTestDrucken";
            this.tsmiTestDrucken.Size = new System.Drawing.Size(180, 22);
            this.tsmiTestDrucken.Text = "Dokument drucken";
            this.tsmiTestDrucken.Click += new System.EventHandler(this.tsmiTestDrucken_Click);
            // 
            // tsmiDoKonfigurieren
            // 
            this.tsmiDoKonfigurieren.Image = global::solsaRo.Properties.Resources.wrench;
            this.tsmiDoKonfigurieren.Name = "tsmiDoKonfigurieren";
            this.tsmiDoKonfigurieren.Size = new System.Drawing.Size(180, 22);
            this.tsmiDoKonfigurieren.Text = "Einstellungen";
            this.tsmiDoKonfigurieren.Click += new System.EventHandler(this.tsmiDoKonfigurieren_Click);
            // 
            // tssBeenden
            // 
            this.tssBeenden.Name = "tssBeenden";
            this.tssBeenden.Size = new System.Drawing.Size(177, 6);
            // 
            // tsmiDoBeenden
            // 
            this.tsmiDoBeenden.Image = global::solsaRo.Properties.Resources.exit;
            this.tsmiDoBeenden.Name = "tsmiDoBeenden";
            this.tsmiDoBeenden.Size = new System.Drawing.Size(180, 22);
            this.tsmiDoBeenden.Text = "Beenden";
            this.tsmiDoBeenden.Click += new System.EventHandler(this.tsmiDoBeenden_Click);
            // 
            // btnEinstellungen
            // 
            this.btnEinstellungen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEinstellungen.Location = new System.Drawing.Point(287, 125);
            this.btnEinstellungen.Name = "btnEinstellungen";
            this.btnEinstellungen.Size = new System.Drawing.Size(167, 23);
            this.btnEinstellungen.TabIndex = 9;
            this.btnEinstellungen.Text = "Einstellungen";
            this.btnEinstellungen.UseVisualStyleBackColor = true;
            this.btnEinstellungen.Click += new System.EventHandler(this.btnEinstellungen_Click);
            // 
            // btnCheckTasks
            // 
            this.btnCheckTasks.Location = new System.Drawing.Point(287, 9);
            this.btnCheckTasks.Name = "btnCheckTasks";
            this.btnCheckTasks.Size = new System.Drawing.Size(167, 23);
            this.btnCheckTasks.TabIndex = 10;
            this.btnCheckTasks.Text = "Offene Arbeiten prüfen";
            this.btnCheckTasks.UseVisualStyleBackColor = true;
            this.btnCheckTasks.Click += new System.EventHandler(this.btnCheckTasks_Click);
            // 
            // btnImpressum
            // 
            this.btnImpressum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImpressum.Location = new System.Drawing.Point(287, 96);
            this.btnImpressum.Name = "btnImpressum";
            this.btnImpressum.Size = new System.Drawing.Size(167, 23);
            this.btnImpressum.TabIndex = 11;
            this.btnImpressum.Text = "Impressum";
            this.btnImpressum.UseVisualStyleBackColor = true;
            this.btnImpressum.Click += new System.EventHandler(this.btnImpressum_Click);
            // 
            // lMode
            // 
            this.lMode.AutoSize = true;
            this.lMode.Location = new System.Drawing.Point(12, 54);
            this.lMode.Name = "lMode";
            this.lMode.Size = new System.Drawing.Size(39, 13);
            this.lMode.TabIndex = 1;
            this.lMode.Text = "Modus";
            // 
            // btnShowLogs
            // 
            this.btnShowLogs.Location = new System.Drawing.Point(287, 38);
            this.btnShowLogs.Name = "btnShowLogs";
            this.btnShowLogs.Size = new System.Drawing.Size(167, 23);
            this.btnShowLogs.TabIndex = 12;
            this.btnShowLogs.Text = "Logs öffnen";
            this.btnShowLogs.UseVisualStyleBackColor = true;
            this.btnShowLogs.Click += new System.EventHandler(this.btnShowLogs_Click);
            // 
            // tsmiTerminErstellen
            // 
            this.tsmiTerminErstellen.Name = "tsmiTerminErstellen";
            this.tsmiTerminErstellen.Size = new System.Drawing.Size(180, 22);
            this.tsmiTerminErstellen.Text = "Termin erstellen";
            this.tsmiTerminErstellen.Click += new System.EventHandler(this.tsmiTerminErstellen_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 160);
            this.Controls.Add(this.btnShowLogs);
            this.Controls.Add(this.btnImpressum);
            this.Controls.Add(this.btnCheckTasks);
            this.Controls.Add(this.btnEinstellungen);
            this.Controls.Add(this.gpDragDrop);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lMode);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.lbAppName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "solsaRo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.gpDragDrop.ResumeLayout(false);
            this.notifyContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbAppName;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.GroupBox gpDragDrop;
        private System.Windows.Forms.Panel pnDragDrop;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyContextMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiDoBeenden;
        private System.Windows.Forms.ToolStripMenuItem tsmiDoOeffnen;
        private System.Windows.Forms.ToolStripSeparator tssBeenden;
        private System.Windows.Forms.ToolStripMenuItem tsmiDoKonfigurieren;
        private System.Windows.Forms.Button btnEinstellungen;
        private System.Windows.Forms.Button btnCheckTasks;
        private System.Windows.Forms.Button btnImpressum;
        private System.Windows.Forms.ToolStripMenuItem tsmiTest;
        private System.Windows.Forms.ToolStripMenuItem tsmiTestEMail;
        private System.Windows.Forms.ToolStripMenuItem tsmiTestDrucken;
        private System.Windows.Forms.Label lMode;
        private System.Windows.Forms.Button btnShowLogs;
        private System.Windows.Forms.ToolStripMenuItem tsmiTerminErstellen;
    }
}
