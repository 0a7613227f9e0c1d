using System.ComponentModel;

namespace CalriRo;

partial class EuerZuordnung {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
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
            cancel = new Button();
            ok = new Button();
            dataGridView1 = new DataGridView();
            hilfe = new Button();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            SuspendLayout();
            // 
            // cancel
            // 
            cancel.Location = new Point(352, 283);
            cancel.Name = "cancel";
            cancel.Size = new Size(75, 23);
            cancel.TabIndex = 0;
            cancel.Text = "Abbrechen";
            cancel.UseVisualStyleBackColor = true;
            cancel.Click += Button1_Click;
            // 
            // ok
            // 
            ok.Location = new Point(352, 254);
            ok.Name = "ok";
            ok.Size = new Size(75, 23);
            ok.TabIndex = 1;
            ok.Text = "OK";
            ok.UseVisualStyleBackColor = true;
            ok.Click += Button2_Click;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.BackgroundColor = SystemColors.Control;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Location = new Point(12, 13);
            dataGridView1.MultiSelect = false;
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.Size = new Size(304, 293);
            dataGridView1.TabIndex = 2;
            dataGridView1.CellEndEdit += DataGridView1_CellEndEdit;
            // 
            // hilfe
            // 
            hilfe.Location = new Point(352, 220);
            hilfe.Name = "hilfe";
            hilfe.Size = new Size(75, 23);
            hilfe.TabIndex = 3;
            hilfe.Text = "Hilfe";
            hilfe.UseVisualStyleBackColor = true;
            hilfe.Click += Hilfe_Click;
            // 
            // EuerZuordnung
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(439, 341);
            Controls.Add(hilfe);
            Controls.Add(dataGridView1);
            Controls.Add(ok);
            Controls.Add(cancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EuerZuordnung";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "EÜR-Zuordnung";
            Load += EuerZuordnung_Load;
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            ResumeLayout(false);
    }

    #endregion
    private Button cancel;
    private Button ok;
    private DataGridView dataGridView1;
    private Button hilfe;
}
