namespace solsaRo
{
    partial class TestDruckenForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDateiEntfernen = new System.Windows.Forms.Button();
            this.btnDateiAuswaehlen = new System.Windows.Forms.Button();
            this.btnSchliessen = new System.Windows.Forms.Button();
            this.btnDrucken = new System.Windows.Forms.Button();
            this.tbDokument = new System.Windows.Forms.TextBox();
            this.lDokument = new System.Windows.Forms.Label();
            this.cbDrucker = new System.Windows.Forms.ComboBox();
            this.lDrucker = new System.Windows.Forms.Label();
            this.lSchacht = new System.Windows.Forms.Label();
            this.cbSchacht = new System.Windows.Forms.ComboBox();
            this.lSeite = new System.Windows.Forms.Label();
            this.lBis = new System.Windows.Forms.Label();
            this.nudSeiteVon = new System.Windows.Forms.NumericUpDown();
            this.nudSeiteBis = new System.Windows.Forms.NumericUpDown();
            this.lKopien = new System.Windows.Forms.Label();
            this.nudKopien = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeiteVon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeiteBis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudKopien)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDateiEntfernen
            // 
            this.btnDateiEntfernen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDateiEntfernen.Location = new System.Drawing.Point(439, 11);
            this.btnDateiEntfernen.Name = "btnDateiEntfernen";
            this.btnDateiEntfernen.Size = new System.Drawing.Size(75, 21);
            this.btnDateiEntfernen.TabIndex = 12;
            this.btnDateiEntfernen.Text = "Entfernen";
            this.btnDateiEntfernen.UseVisualStyleBackColor = true;
            this.btnDateiEntfernen.Click += new System.EventHandler(this.btnDateiEntfernen_Click);
            // 
            // btnDateiAuswaehlen
            // 
            this.btnDateiAuswaehlen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDateiAuswaehlen.Location = new System.Drawing.Point(358, 12);
            this.btnDateiAuswaehlen.Name = "btnDateiAuswaehlen";
            this.btnDateiAuswaehlen.Size = new System.Drawing.Size(75, 21);
            this.btnDateiAuswaehlen.TabIndex = 11;
            this.btnDateiAuswaehlen.Text = "Auswählen";
            this.btnDateiAuswaehlen.UseVisualStyleBackColor = true;
            this.btnDateiAuswaehlen.Click += new System.EventHandler(this.btnDateiAuswaehlen_Click);
            // 
            // btnSchliessen
            // 
            this.btnSchliessen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSchliessen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSchliessen.Location = new System.Drawing.Point(439, 165);
            this.btnSchliessen.Name = "btnSchliessen";
            this.btnSchliessen.Size = new System.Drawing.Size(75, 23);
            this.btnSchliessen.TabIndex = 15;
            this.btnSchliessen.Text = "&Schließen";
            this.btnSchliessen.UseVisualStyleBackColor = true;
            // 
            // btnDrucken
            // 
            this.btnDrucken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDrucken.Location = new System.Drawing.Point(312, 165);
            this.btnDrucken.Name = "btnDrucken";
            this.btnDrucken.Size = new System.Drawing.Size(124, 23);
            this.btnDrucken.TabIndex = 14;
            this.btnDrucken.Text = "&Dokument drucken";
            this.btnDrucken.UseVisualStyleBackColor = true;
            this.btnDrucken.Click += new System.EventHandler(this.btnDrucken_Click);
            // 
            // tbDokument
            // 
            this.tbDokument.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDokument.Location = new System.Drawing.Point(120, 12);
            this.tbDokument.Name = "tbDokument";
            this.tbDokument.ReadOnly = true;
            this.tbDokument.Size = new System.Drawing.Size(232, 20);
            this.tbDokument.TabIndex = 10;
            // 
            // lDokument
            // 
            this.lDokument.AutoSize = true;
            this.lDokument.Location = new System.Drawing.Point(12, 15);
            this.lDokument.Name = "lDokument";
            this.lDokument.Size = new System.Drawing.Size(56, 13);
            this.lDokument.TabIndex = 9;
            this.lDokument.Text = "Dokument";
            // 
            // cbDrucker
            // 
            this.cbDrucker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDrucker.FormattingEnabled = true;
            this.cbDrucker.Location = new System.Drawing.Point(120, 39);
            this.cbDrucker.Name = "cbDrucker";
            this.cbDrucker.Size = new System.Drawing.Size(394, 21);
            this.cbDrucker.TabIndex = 16;
            this.cbDrucker.TextChanged += new System.EventHandler(this.cbDrucker_TextChanged);
            // 
            // lDrucker
            // 
            this.lDrucker.AutoSize = true;
            this.lDrucker.Location = new System.Drawing.Point(12, 42);
            this.lDrucker.Name = "lDrucker";
            this.lDrucker.Size = new System.Drawing.Size(45, 13);
            this.lDrucker.TabIndex = 9;
            this.lDrucker.Text = "Drucker";
            // 
            // lSchacht
            // 
            this.lSchacht.AutoSize = true;
            this.lSchacht.Location = new System.Drawing.Point(12, 69);
            this.lSchacht.Name = "lSchacht";
            this.lSchacht.Size = new System.Drawing.Size(47, 13);
            this.lSchacht.TabIndex = 9;
            this.lSchacht.Text = "Schacht";
            // 
            // cbSchacht
            // 
            this.cbSchacht.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSchacht.FormattingEnabled = true;
            this.cbSchacht.Location = new System.Drawing.Point(120, 66);
            this.cbSchacht.Name = "cbSchacht";
            this.cbSchacht.Size = new System.Drawing.Size(394, 21);
            this.cbSchacht.TabIndex = 16;
            // 
            // lSeite
            // 
            this.lSeite.AutoSize = true;
            this.lSeite.Location = new System.Drawing.Point(12, 96);
            this.lSeite.Name = "lSeite";
            this.lSeite.Size = new System.Drawing.Size(37, 13);
            this.lSeite.TabIndex = 9;
            this.lSeite.Text = "Seiten";
            // 
            // lBis
            // 
            this.lBis.AutoSize = true;
            this.lBis.Location = new System.Drawing.Point(226, 96);
            this.lBis.Name = "lBis";
            this.lBis.Size = new System.Drawing.Size(20, 13);
            this.lBis.TabIndex = 9;
            this.lBis.Text = "bis";
            // 
            // nudSeiteVon
            // 
            this.nudSeiteVon.Location = new System.Drawing.Point(120, 93);
            this.nudSeiteVon.Name = "nudSeiteVon";
            this.nudSeiteVon.Size = new System.Drawing.Size(100, 20);
            this.nudSeiteVon.TabIndex = 18;
            // 
            // nudSeiteBis
            // 
            this.nudSeiteBis.Location = new System.Drawing.Point(254, 93);
            this.nudSeiteBis.Name = "nudSeiteBis";
            this.nudSeiteBis.Size = new System.Drawing.Size(100, 20);
            this.nudSeiteBis.TabIndex = 18;
            // 
            // lKopien
            // 
            this.lKopien.AutoSize = true;
            this.lKopien.Location = new System.Drawing.Point(12, 122);
            this.lKopien.Name = "lKopien";
            this.lKopien.Size = new System.Drawing.Size(40, 13);
            this.lKopien.TabIndex = 9;
            this.lKopien.Text = "Kopien";
            // 
            // nudKopien
            // 
            this.nudKopien.Location = new System.Drawing.Point(120, 119);
            this.nudKopien.Name = "nudKopien";
            this.nudKopien.Size = new System.Drawing.Size(100, 20);
            this.nudKopien.TabIndex = 18;
            // 
            // TestDruckenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnSchliessen;
            this.ClientSize = new System.Drawing.Size(526, 200);
            this.Controls.Add(this.nudSeiteBis);
            this.Controls.Add(this.nudKopien);
            this.Controls.Add(this.nudSeiteVon);
            this.Controls.Add(this.cbSchacht);
            this.Controls.Add(this.cbDrucker);
            this.Controls.Add(this.btnDateiEntfernen);
            this.Controls.Add(this.btnDateiAuswaehlen);
            this.Controls.Add(this.btnSchliessen);
            this.Controls.Add(this.btnDrucken);
            this.Controls.Add(this.lKopien);
            this.Controls.Add(this.lBis);
            this.Controls.Add(this.lSeite);
            this.Controls.Add(this.lSchacht);
            this.Controls.Add(this.tbDokument);
            this.Controls.Add(this.lDrucker);
            this.Controls.Add(this.lDokument);
            this.Name = "TestDruckenForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Test Dokument drucken";
            ((System.ComponentModel.ISupportInitialize)(this.nudSeiteVon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSeiteBis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudKopien)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lKopien;
        private System.Windows.Forms.NumericUpDown nudKopien;
        private System.Windows.Forms.Button btnDateiEntfernen;
        private System.Windows.Forms.Button btnDateiAuswaehlen;
        private System.Windows.Forms.Button btnSchliessen;
        private System.Windows.Forms.Button btnDrucken;
        private System.Windows.Forms.TextBox tbDokument;
        private System.Windows.Forms.Label lDokument;
        private System.Windows.Forms.ComboBox cbDrucker;
        private System.Windows.Forms.Label lDrucker;
        private System.Windows.Forms.Label lSchacht;
        private System.Windows.Forms.ComboBox cbSchacht;
        private System.Windows.Forms.Label lSeite;
        private System.Windows.Forms.Label lBis;
        private System.Windows.Forms.NumericUpDown nudSeiteVon;
        private System.Windows.Forms.NumericUpDown nudSeiteBis;
    }
}
