namespace Adr
{
    partial class DocListDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            docListBox = new System.Windows.Forms.ListBox();
            openButton = new System.Windows.Forms.Button();
            addButton = new System.Windows.Forms.Button();
            postenButton = new System.Windows.Forms.Button();
            closeButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // docListBox
            // 
            docListBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            docListBox.FormattingEnabled = true;
            docListBox.Location = new System.Drawing.Point(12, 12);
            docListBox.Name = "docListBox";
            docListBox.Size = new System.Drawing.Size(300, 264);
            docListBox.TabIndex = 0;
            docListBox.DoubleClick += DocListBox_DoubleClick;
            // 
            // openButton
            // 
            openButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            openButton.Location = new System.Drawing.Point(322, 12);
            openButton.Name = "openButton";
            openButton.Size = new System.Drawing.Size(110, 23);
            openButton.TabIndex = 1;
            openButton.Text = "Öffnen";
            openButton.UseVisualStyleBackColor = true;
            openButton.Click += OpenButton_Click;
            // 
            // addButton
            // 
            addButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            addButton.Location = new System.Drawing.Point(322, 41);
            addButton.Name = "addButton";
            addButton.Size = new System.Drawing.Size(110, 23);
            addButton.TabIndex = 2;
            addButton.Text = "Hinzufügen...";
            addButton.UseVisualStyleBackColor = true;
            addButton.Click += AddButton_Click;
            // 
            // postenButton
            // 
            postenButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            postenButton.Location = new System.Drawing.Point(322, 70);
            postenButton.Name = "postenButton";
            postenButton.Size = new System.Drawing.Size(110, 23);
            postenButton.TabIndex = 3;
            postenButton.Text = "Vorlagen-Posten...";
            postenButton.UseVisualStyleBackColor = true;
            postenButton.Click += PostenButton_Click;
            // 
            // closeButton
            // 
            closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            closeButton.Location = new System.Drawing.Point(322, 253);
            closeButton.Name = "closeButton";
            closeButton.Size = new System.Drawing.Size(110, 23);
            closeButton.TabIndex = 4;
            closeButton.Text = "Schließen";
            closeButton.UseVisualStyleBackColor = true;
            // 
            // DocListDlg
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = closeButton;
            ClientSize = new System.Drawing.Size(444, 288);
            Controls.Add(closeButton);
            Controls.Add(postenButton);
            Controls.Add(addButton);
            Controls.Add(openButton);
            Controls.Add(docListBox);
            MinimizeBox = false;
            Name = "DocListDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Dokumente";
            Load += DocListDlg_Load;
            ResumeLayout(false);
        }

        #endregion

        private ListBox docListBox;
        private Button openButton;
        private Button addButton;
        private Button postenButton;
        private Button closeButton;
    }
}
