namespace CheckerHelper
{
    partial class frmCheckByBook
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cboBookType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.grpBook = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPrev = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblNext = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtISBN = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBook.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(5);
            this.label1.Size = new System.Drawing.Size(471, 44);
            this.label1.TabIndex = 0;
            this.label1.Text = "독자 인증은 실제 책의 소유 여부를 확인하는 과정이며, 1달에 한번씩 실행됩니다.";
            // 
            // cboBookType
            // 
            this.cboBookType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBookType.FormattingEnabled = true;
            this.cboBookType.Location = new System.Drawing.Point(72, 64);
            this.cboBookType.Name = "cboBookType";
            this.cboBookType.Size = new System.Drawing.Size(291, 21);
            this.cboBookType.TabIndex = 2;
            this.cboBookType.SelectedIndexChanged += new System.EventHandler(this.cboBookType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "책 선택:";
            // 
            // grpBook
            // 
            this.grpBook.Controls.Add(this.flowLayoutPanel1);
            this.grpBook.Controls.Add(this.label5);
            this.grpBook.Controls.Add(this.label4);
            this.grpBook.Controls.Add(this.txtISBN);
            this.grpBook.Controls.Add(this.label3);
            this.grpBook.Location = new System.Drawing.Point(17, 102);
            this.grpBook.Name = "grpBook";
            this.grpBook.Size = new System.Drawing.Size(466, 178);
            this.grpBook.TabIndex = 3;
            this.grpBook.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblPrev);
            this.flowLayoutPanel1.Controls.Add(this.txtValue);
            this.flowLayoutPanel1.Controls.Add(this.lblNext);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(16, 109);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(433, 51);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // lblPrev
            // 
            this.lblPrev.AutoSize = true;
            this.lblPrev.Location = new System.Drawing.Point(0, 6);
            this.lblPrev.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lblPrev.Name = "lblPrev";
            this.lblPrev.Size = new System.Drawing.Size(205, 13);
            this.lblPrev.TabIndex = 0;
            this.lblPrev.Text = "123쪽 1번째 줄: 범위로 지정되지 않은";
            this.lblPrev.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtValue
            // 
            this.txtValue.ImeMode = System.Windows.Forms.ImeMode.Hangul;
            this.txtValue.Location = new System.Drawing.Point(205, 3);
            this.txtValue.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(73, 20);
            this.txtValue.TabIndex = 1;
            // 
            // lblNext
            // 
            this.lblNext.AutoSize = true;
            this.lblNext.Location = new System.Drawing.Point(278, 6);
            this.lblNext.Margin = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.lblNext.Name = "lblNext";
            this.lblNext.Size = new System.Drawing.Size(75, 13);
            this.lblNext.TabIndex = 2;
            this.lblNext.Text = "셀(예: [G2])을";
            this.lblNext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 88);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "다음 빈 칸을 채우세요.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Blue;
            this.label4.Location = new System.Drawing.Point(54, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(247, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "책의 겉표지 뒤에 978로 시작하는 숫자입니다.";
            // 
            // txtISBN
            // 
            this.txtISBN.Location = new System.Drawing.Point(55, 25);
            this.txtISBN.Name = "txtISBN";
            this.txtISBN.Size = new System.Drawing.Size(291, 20);
            this.txtISBN.TabIndex = 1;
            this.txtISBN.Text = "978-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "ISBN:";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(305, 300);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(81, 26);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "인증";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(402, 300);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "취소";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmCheckByBook
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(500, 338);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpBook);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboBookType);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmCheckByBook";
            this.Text = "독자 인증";
            this.Load += new System.EventHandler(this.frmCheckByBook_Load);
            this.grpBook.ResumeLayout(false);
            this.grpBook.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboBookType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpBook;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblPrev;
        private System.Windows.Forms.TextBox txtValue;
        private System.Windows.Forms.Label lblNext;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtISBN;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
