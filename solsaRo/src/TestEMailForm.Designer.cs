namespace solsaRo {
    partial class TestEMailForm {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.lEmpfaenger = new System.Windows.Forms.Label();
            this.tbEmpfaenger = new System.Windows.Forms.TextBox();
            this.lBetreff = new System.Windows.Forms.Label();
            this.tbBetreff = new System.Windows.Forms.TextBox();
            this.lAnlage = new System.Windows.Forms.Label();
            this.tbAnlage = new System.Windows.Forms.TextBox();
            this.btnSenden = new System.Windows.Forms.Button();
            this.btnSchliessen = new System.Windows.Forms.Button();
            this.btnDateiAuswaehlen = new System.Windows.Forms.Button();
            this.btnDateiEntfernen = new System.Windows.Forms.Button();
            this.btnErstellen = new System.Windows.Forms.Button();
            this.tbText = new System.Windows.Forms.TextBox();
            this.lText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lEmpfaenger
            // 
            this.lEmpfaenger.AutoSize = true;
            this.lEmpfaenger.Location = new System.Drawing.Point(12, 15);
            this.lEmpfaenger.Name = "lEmpfaenger";
            this.lEmpfaenger.Size = new System.Drawing.Size(58, 13);
            this.lEmpfaenger.TabIndex = 0;
            this.lEmpfaenger.Text = "Empfänger";
            // 
            // tbEmpfaenger
            // 
            this.tbEmpfaenger.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbEmpfaenger.Location = new System.Drawing.Point(122, 12);
            this.tbEmpfaenger.Name = "tbEmpfaenger";
            this.tbEmpfaenger.Size = new System.Drawing.Size(387, 20);
            this.tbEmpfaenger.TabIndex = 2;
            // 
            // lBetreff
            // 
            this.lBetreff.AutoSize = true;
            this.lBetreff.Location = new System.Drawing.Point(12, 41);
            this.lBetreff.Name = "lBetreff";
            this.lBetreff.Size = new System.Drawing.Size(38, 13);
            this.lBetreff.TabIndex = 0;
            this.lBetreff.Text = "Betreff";
            // 
            // tbBetreff
            // 
            this.tbBetreff.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbBetreff.Location = new System.Drawing.Point(122, 38);
            this.tbBetreff.Name = "tbBetreff";
            this.tbBetreff.Size = new System.Drawing.Size(387, 20);
            this.tbBetreff.TabIndex = 3;
            // 
            // lAnlage
            // 
            this.lAnlage.AutoSize = true;
            this.lAnlage.Location = new System.Drawing.Point(12, 370);
            this.lAnlage.Name = "lAnlage";
            this.lAnlage.Size = new System.Drawing.Size(40, 13);
            this.lAnlage.TabIndex = 0;
            this.lAnlage.Text = "Anlage";
            // 
            // tbAnlage
            // 
            this.tbAnlage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAnlage.Location = new System.Drawing.Point(122, 367);
            this.tbAnlage.Name = "tbAnlage";
            this.tbAnlage.ReadOnly = true;
            this.tbAnlage.Size = new System.Drawing.Size(225, 20);
            this.tbAnlage.TabIndex = 4;
            // 
            // btnSenden
            // 
            this.btnSenden.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSenden.Location = new System.Drawing.Point(330, 411);
            this.btnSenden.Name = "btnSenden";
            this.btnSenden.Size = new System.Drawing.Size(98, 23);
            this.btnSenden.TabIndex = 7;
            this.btnSenden.Text = "E-&Mail senden";
            this.btnSenden.UseVisualStyleBackColor = true;
            this.btnSenden.Click += new System.EventHandler(this.btnSenden_Click);
            // 
            // btnSchliessen
            // 
            this.btnSchliessen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSchliessen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSchliessen.Location = new System.Drawing.Point(434, 411);
            this.btnSchliessen.Name = "btnSchliessen";
            this.btnSchliessen.Size = new System.Drawing.Size(75, 23);
            this.btnSchliessen.TabIndex = 8;
            this.btnSchliessen.Text = "&Schließen";
            this.btnSchliessen.UseVisualStyleBackColor = true;
            // 
            // btnDateiAuswaehlen
            // 
            this.btnDateiAuswaehlen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDateiAuswaehlen.Location = new System.Drawing.Point(353, 366);
            this.btnDateiAuswaehlen.Name = "btnDateiAuswaehlen";
            this.btnDateiAuswaehlen.Size = new System.Drawing.Size(75, 21);
            this.btnDateiAuswaehlen.TabIndex = 5;
            this.btnDateiAuswaehlen.Text = "Auswählen";
            this.btnDateiAuswaehlen.UseVisualStyleBackColor = true;
            this.btnDateiAuswaehlen.Click += new System.EventHandler(this.btnDateiAuswaehlen_Click);
            // 
            // btnDateiEntfernen
            // 
            this.btnDateiEntfernen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDateiEntfernen.Location = new System.Drawing.Point(434, 365);
            this.btnDateiEntfernen.Name = "btnDateiEntfernen";
            this.btnDateiEntfernen.Size = new System.Drawing.Size(75, 21);
            this.btnDateiEntfernen.TabIndex = 6;
            this.btnDateiEntfernen.Text = "Entfernen";
            this.btnDateiEntfernen.UseVisualStyleBackColor = true;
            this.btnDateiEntfernen.Click += new System.EventHandler(this.btnDateiEntfernen_Click);
            // 
            // btnErstellen
            // 
            this.btnErstellen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnErstellen.Location = new System.Drawing.Point(226, 411);
            this.btnErstellen.Name = "btnErstellen";
            this.btnErstellen.Size = new System.Drawing.Size(98, 23);
            this.btnErstellen.TabIndex = 7;
            this.btnErstellen.Text = "&E-Mail erstellen";
            this.btnErstellen.UseVisualStyleBackColor = true;
            this.btnErstellen.Click += new System.EventHandler(this.btnErstellen_Click);
            // 
            // tbText
            // 
            this.tbText.Location = new System.Drawing.Point(122, 64);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.Size = new System.Drawing.Size(387, 291);
            this.tbText.TabIndex = 11;
            // 
            // lText
            // 
            this.lText.AutoSize = true;
            this.lText.Location = new System.Drawing.Point(12, 67);
            this.lText.Name = "lText";
            this.lText.Size = new System.Drawing.Size(28, 13);
            this.lText.TabIndex = 0;
            this.lText.Text = "Text";
            // 
            // TestEMailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnSchliessen;
            this.ClientSize = new System.Drawing.Size(521, 446);
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.btnDateiEntfernen);
            this.Controls.Add(this.btnDateiAuswaehlen);
            this.Controls.Add(this.btnSchliessen);
            this.Controls.Add(this.btnErstellen);
            this.Controls.Add(this.btnSenden);
            this.Controls.Add(this.tbAnlage);
            this.Controls.Add(this.lAnlage);
            this.Controls.Add(this.tbBetreff);
            this.Controls.Add(this.lText);
            this.Controls.Add(this.lBetreff);
            this.Controls.Add(this.tbEmpfaenger);
            this.Controls.Add(this.lEmpfaenger);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TestEMailForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test E-Mail erstellen";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lEmpfaenger;
        private System.Windows.Forms.TextBox tbEmpfaenger;
        private System.Windows.Forms.Label lBetreff;
        private System.Windows.Forms.TextBox tbBetreff;
        private System.Windows.Forms.Label lAnlage;
        private System.Windows.Forms.TextBox tbAnlage;
        private System.Windows.Forms.Button btnSenden;
        private System.Windows.Forms.Button btnSchliessen;
        private System.Windows.Forms.Button btnDateiAuswaehlen;
        private System.Windows.Forms.Button btnDateiEntfernen;
        private System.Windows.Forms.Button btnErstellen;
        private System.Windows.Forms.TextBox tbText;
        private System.Windows.Forms.Label lText;
    }
}
