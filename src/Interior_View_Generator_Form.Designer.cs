namespace Interior_View_Generator
{
    public partial class Interior_View_Generator_Form : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Interior_View_Generator_Form));
            label1 = new System.Windows.Forms.Label();
            label71 = new System.Windows.Forms.Label();
            label76 = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            Sheet_Naming_Padding = new System.Windows.Forms.TextBox();
            label70 = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            Sheet_Naming_Suffix = new System.Windows.Forms.TextBox();
            Sheet_Naming_StartNr = new System.Windows.Forms.TextBox();
            label28 = new System.Windows.Forms.Label();
            Sheet_Naming_Prefix = new System.Windows.Forms.TextBox();
            label26 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            label23 = new System.Windows.Forms.Label();
            Sheet_Naming_Combo_Parameter = new System.Windows.Forms.ComboBox();
            Sheet_Naming_Radio_Number = new System.Windows.Forms.RadioButton();
            Sheet_Naming_Radio_Parameter = new System.Windows.Forms.RadioButton();
            label2 = new System.Windows.Forms.Label();
            Sheet_titleblock = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            Sheet_Margin_Top = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            Sheet_Margin_Bottom = new System.Windows.Forms.TextBox();
            Sheet_Margin_Right = new System.Windows.Forms.TextBox();
            Sheet_Margin_Left = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            CT_1 = new System.Windows.Forms.CheckBox();
            CT_1_View_Type = new System.Windows.Forms.ComboBox();
            label9 = new System.Windows.Forms.Label();
            CT_1_View_Template = new System.Windows.Forms.ComboBox();
            label10 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            CT_1_New_line = new System.Windows.Forms.CheckBox();
            label13 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            Generate_button = new System.Windows.Forms.Button();
            Legend_View_Name = new System.Windows.Forms.ComboBox();
            label17 = new System.Windows.Forms.Label();
            Legend_View_Location = new System.Windows.Forms.ComboBox();
            label18 = new System.Windows.Forms.Label();
            CT_2_New_line = new System.Windows.Forms.CheckBox();
            CT_2_View_Template = new System.Windows.Forms.ComboBox();
            CT_2_View_Type = new System.Windows.Forms.ComboBox();
            CT_2 = new System.Windows.Forms.CheckBox();
            CT_3_New_line = new System.Windows.Forms.CheckBox();
            CT_3_View_Template = new System.Windows.Forms.ComboBox();
            CT_3_View_Type = new System.Windows.Forms.ComboBox();
            CT_3 = new System.Windows.Forms.CheckBox();
            CT_4_New_line = new System.Windows.Forms.CheckBox();
            CT_4_View_Template = new System.Windows.Forms.ComboBox();
            CT_4_View_Type = new System.Windows.Forms.ComboBox();
            CT_4 = new System.Windows.Forms.CheckBox();
            CT_5_New_line = new System.Windows.Forms.CheckBox();
            CT_5_View_Template = new System.Windows.Forms.ComboBox();
            CT_5_View_Type = new System.Windows.Forms.ComboBox();
            CT_5 = new System.Windows.Forms.CheckBox();
            label19 = new System.Windows.Forms.Label();
            Views_Gap_Horizontal = new System.Windows.Forms.TextBox();
            Views_Gap_Vertical = new System.Windows.Forms.TextBox();
            label20 = new System.Windows.Forms.Label();
            Legend_View = new System.Windows.Forms.CheckBox();
            label12 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            Views_Min_Elevation_Width = new System.Windows.Forms.TextBox();
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            CT_6_New_line = new System.Windows.Forms.CheckBox();
            CT_6_View_Template = new System.Windows.Forms.ComboBox();
            CT_6_View_Type = new System.Windows.Forms.ComboBox();
            CT_6 = new System.Windows.Forms.CheckBox();
            Rooms_list = new System.Windows.Forms.ListView();
            Room_Name = new System.Windows.Forms.ColumnHeader();
            Room_Number = new System.Windows.Forms.ColumnHeader();
            Rooms_Filter_Value1 = new System.Windows.Forms.TextBox();
            label24 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            label30 = new System.Windows.Forms.Label();
            Sheet_Numbering_Padding = new System.Windows.Forms.TextBox();
            label31 = new System.Windows.Forms.Label();
            Sheet_Numbering_Suffix = new System.Windows.Forms.TextBox();
            Sheet_Numbering_StartNr = new System.Windows.Forms.TextBox();
            label33 = new System.Windows.Forms.Label();
            Sheet_Numbering_Prefix = new System.Windows.Forms.TextBox();
            label34 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label35 = new System.Windows.Forms.Label();
            Sheet_Numbering_Combo_Parameter = new System.Windows.Forms.ComboBox();
            Sheet_Numbering_Radio_Number = new System.Windows.Forms.RadioButton();
            Sheet_Numbering_Radio_Parameter = new System.Windows.Forms.RadioButton();
            label36 = new System.Windows.Forms.Label();
            label37 = new System.Windows.Forms.Label();
            label38 = new System.Windows.Forms.Label();
            Rooms_Filter_Value2 = new System.Windows.Forms.TextBox();
            label40 = new System.Windows.Forms.Label();
            Paper_Margin_Right = new System.Windows.Forms.TextBox();
            Paper_Margin_Left = new System.Windows.Forms.TextBox();
            Paper_Margin_Bottom = new System.Windows.Forms.TextBox();
            label41 = new System.Windows.Forms.Label();
            label42 = new System.Windows.Forms.Label();
            Paper_Margin_Top = new System.Windows.Forms.TextBox();
            label43 = new System.Windows.Forms.Label();
            label44 = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            Viewport_type = new System.Windows.Forms.ComboBox();
            label46 = new System.Windows.Forms.Label();
            label56 = new System.Windows.Forms.Label();
            label47 = new System.Windows.Forms.Label();
            label48 = new System.Windows.Forms.Label();
            Sheet_Category = new System.Windows.Forms.TextBox();
            Sheet_Use = new System.Windows.Forms.TextBox();
            label52 = new System.Windows.Forms.Label();
            label49 = new System.Windows.Forms.Label();
            groupBox7 = new System.Windows.Forms.GroupBox();
            Rotate_Plans_No = new System.Windows.Forms.RadioButton();
            Rotate_Plans_Yes = new System.Windows.Forms.RadioButton();
            label80 = new System.Windows.Forms.Label();
            label50 = new System.Windows.Forms.Label();
            label51 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            Rooms_Filter_Param1 = new System.Windows.Forms.ComboBox();
            Rooms_Filter_Param2 = new System.Windows.Forms.ComboBox();
            label22 = new System.Windows.Forms.Label();
            label39 = new System.Windows.Forms.Label();
            CT_6_ViewNameParameter = new System.Windows.Forms.ComboBox();
            CT_5_ViewNameParameter = new System.Windows.Forms.ComboBox();
            CT_4_ViewNameParameter = new System.Windows.Forms.ComboBox();
            CT_3_ViewNameParameter = new System.Windows.Forms.ComboBox();
            CT_2_ViewNameParameter = new System.Windows.Forms.ComboBox();
            CT_1_ViewNameParameter = new System.Windows.Forms.ComboBox();
            label57 = new System.Windows.Forms.Label();
            label58 = new System.Windows.Forms.Label();
            label59 = new System.Windows.Forms.Label();
            label60 = new System.Windows.Forms.Label();
            label61 = new System.Windows.Forms.Label();
            label62 = new System.Windows.Forms.Label();
            CT_1_ViewNameText = new System.Windows.Forms.TextBox();
            CT_2_ViewNameText = new System.Windows.Forms.TextBox();
            CT_3_ViewNameText = new System.Windows.Forms.TextBox();
            CT_4_ViewNameText = new System.Windows.Forms.TextBox();
            CT_5_ViewNameText = new System.Windows.Forms.TextBox();
            CT_6_ViewNameText = new System.Windows.Forms.TextBox();
            label63 = new System.Windows.Forms.Label();
            label54 = new System.Windows.Forms.Label();
            label64 = new System.Windows.Forms.Label();
            label65 = new System.Windows.Forms.Label();
            label66 = new System.Windows.Forms.Label();
            CP_ViewType_Drop = new System.Windows.Forms.ComboBox();
            label67 = new System.Windows.Forms.Label();
            FP_ViewType_Drop = new System.Windows.Forms.ComboBox();
            label68 = new System.Windows.Forms.Label();
            EV_ViewType_Drop = new System.Windows.Forms.ComboBox();
            CP_LINE_Drop = new System.Windows.Forms.ComboBox();
            CP_Masking_Bool = new System.Windows.Forms.CheckBox();
            label69 = new System.Windows.Forms.Label();
            CP_Offset_Text = new System.Windows.Forms.TextBox();
            label72 = new System.Windows.Forms.Label();
            label73 = new System.Windows.Forms.Label();
            FP_LINE_Drop = new System.Windows.Forms.ComboBox();
            FP_Masking_Bool = new System.Windows.Forms.CheckBox();
            label74 = new System.Windows.Forms.Label();
            FP_Offset_Text = new System.Windows.Forms.TextBox();
            label75 = new System.Windows.Forms.Label();
            label77 = new System.Windows.Forms.Label();
            EV_LINE_RIGHT_Drop = new System.Windows.Forms.ComboBox();
            label78 = new System.Windows.Forms.Label();
            EV_LINE_LEFT_Drop = new System.Windows.Forms.ComboBox();
            label79 = new System.Windows.Forms.Label();
            EV_LINE_BOTTOM_Drop = new System.Windows.Forms.ComboBox();
            label81 = new System.Windows.Forms.Label();
            EV_LINE_TOP_Drop = new System.Windows.Forms.ComboBox();
            EV_Masking_Bool = new System.Windows.Forms.CheckBox();
            label82 = new System.Windows.Forms.Label();
            label83 = new System.Windows.Forms.Label();
            EV_Offset_Text = new System.Windows.Forms.TextBox();
            label84 = new System.Windows.Forms.Label();
            label85 = new System.Windows.Forms.Label();
            label86 = new System.Windows.Forms.Label();
            FilledRegionType_Drop = new System.Windows.Forms.ComboBox();
            groupBox3.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox7.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(13, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(51, 18);
            label1.TabIndex = 0;
            label1.Text = "Sheet";
            // 
            // label71
            // 
            label71.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label71.Location = new System.Drawing.Point(72, 458);
            label71.Name = "label71";
            label71.Size = new System.Drawing.Size(337, 1);
            label71.TabIndex = 100;
            label71.Text = "_________________________________________________________";
            // 
            // label76
            // 
            label76.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label76.Location = new System.Drawing.Point(16, 458);
            label76.Name = "label76";
            label76.Size = new System.Drawing.Size(337, 1);
            label76.TabIndex = 99;
            label76.Text = "_________________________________________________________";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(261, 488);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(46, 13);
            label27.TabIndex = 97;
            label27.Text = "Start Nr.";
            // 
            // Sheet_Naming_Padding
            // 
            Sheet_Naming_Padding.Location = new System.Drawing.Point(192, 504);
            Sheet_Naming_Padding.Name = "Sheet_Naming_Padding";
            Sheet_Naming_Padding.Size = new System.Drawing.Size(58, 20);
            Sheet_Naming_Padding.TabIndex = 96;
            // 
            // label70
            // 
            label70.AutoSize = true;
            label70.Location = new System.Drawing.Point(190, 488);
            label70.Name = "label70";
            label70.Size = new System.Drawing.Size(62, 13);
            label70.TabIndex = 95;
            label70.Text = "Padding 0's";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label32.Location = new System.Drawing.Point(12, 465);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(158, 13);
            label32.TabIndex = 90;
            label32.Text = "Sheet Naming Convention:";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label25.Location = new System.Drawing.Point(13, 345);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(176, 13);
            label25.TabIndex = 89;
            label25.Text = "Sheet Numbering Convention:";
            // 
            // Sheet_Naming_Suffix
            // 
            Sheet_Naming_Suffix.Location = new System.Drawing.Point(343, 516);
            Sheet_Naming_Suffix.Name = "Sheet_Naming_Suffix";
            Sheet_Naming_Suffix.Size = new System.Drawing.Size(63, 20);
            Sheet_Naming_Suffix.TabIndex = 86;
            // 
            // Sheet_Naming_StartNr
            // 
            Sheet_Naming_StartNr.Location = new System.Drawing.Point(264, 504);
            Sheet_Naming_StartNr.Name = "Sheet_Naming_StartNr";
            Sheet_Naming_StartNr.Size = new System.Drawing.Size(60, 20);
            Sheet_Naming_StartNr.TabIndex = 85;
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(340, 500);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(33, 13);
            label28.TabIndex = 82;
            label28.Text = "Suffix";
            // 
            // Sheet_Naming_Prefix
            // 
            Sheet_Naming_Prefix.Location = new System.Drawing.Point(16, 517);
            Sheet_Naming_Prefix.Name = "Sheet_Naming_Prefix";
            Sheet_Naming_Prefix.Size = new System.Drawing.Size(63, 20);
            Sheet_Naming_Prefix.TabIndex = 87;
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(17, 501);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(33, 13);
            label26.TabIndex = 80;
            label26.Text = "Prefix";
            // 
            // groupBox3
            // 
            groupBox3.BackColor = System.Drawing.Color.White;
            groupBox3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            groupBox3.Controls.Add(label23);
            groupBox3.Controls.Add(Sheet_Naming_Combo_Parameter);
            groupBox3.Controls.Add(Sheet_Naming_Radio_Number);
            groupBox3.Controls.Add(Sheet_Naming_Radio_Parameter);
            groupBox3.Location = new System.Drawing.Point(97, 479);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(235, 91);
            groupBox3.TabIndex = 98;
            groupBox3.TabStop = false;
            // 
            // label23
            // 
            label23.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label23.Location = new System.Drawing.Point(-84, 90);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(337, 1);
            label23.TabIndex = 169;
            label23.Text = "_________________________________________________________";
            // 
            // Sheet_Naming_Combo_Parameter
            // 
            Sheet_Naming_Combo_Parameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Sheet_Naming_Combo_Parameter.FormattingEnabled = true;
            Sheet_Naming_Combo_Parameter.Location = new System.Drawing.Point(95, 55);
            Sheet_Naming_Combo_Parameter.Name = "Sheet_Naming_Combo_Parameter";
            Sheet_Naming_Combo_Parameter.Size = new System.Drawing.Size(133, 21);
            Sheet_Naming_Combo_Parameter.TabIndex = 78;
            // 
            // Sheet_Naming_Radio_Number
            // 
            Sheet_Naming_Radio_Number.AutoSize = true;
            Sheet_Naming_Radio_Number.Location = new System.Drawing.Point(10, 25);
            Sheet_Naming_Radio_Number.Name = "Sheet_Naming_Radio_Number";
            Sheet_Naming_Radio_Number.Size = new System.Drawing.Size(62, 17);
            Sheet_Naming_Radio_Number.TabIndex = 1;
            Sheet_Naming_Radio_Number.TabStop = true;
            Sheet_Naming_Radio_Number.Text = "Number";
            Sheet_Naming_Radio_Number.UseVisualStyleBackColor = true;
            Sheet_Naming_Radio_Number.CheckedChanged += Sheet_Naming_Radio_Number_CheckedChanged;
            // 
            // Sheet_Naming_Radio_Parameter
            // 
            Sheet_Naming_Radio_Parameter.AutoSize = true;
            Sheet_Naming_Radio_Parameter.Location = new System.Drawing.Point(10, 55);
            Sheet_Naming_Radio_Parameter.Name = "Sheet_Naming_Radio_Parameter";
            Sheet_Naming_Radio_Parameter.Size = new System.Drawing.Size(73, 17);
            Sheet_Naming_Radio_Parameter.TabIndex = 0;
            Sheet_Naming_Radio_Parameter.TabStop = true;
            Sheet_Naming_Radio_Parameter.Text = "Parameter";
            Sheet_Naming_Radio_Parameter.UseVisualStyleBackColor = true;
            Sheet_Naming_Radio_Parameter.CheckedChanged += Sheet_Naming_Radio_Parameter_CheckedChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(11, 42);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(80, 13);
            label2.TabIndex = 102;
            label2.Text = "Sheet titleblock";
            // 
            // Sheet_titleblock
            // 
            Sheet_titleblock.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Sheet_titleblock.FormattingEnabled = true;
            Sheet_titleblock.Location = new System.Drawing.Point(102, 39);
            Sheet_titleblock.Name = "Sheet_titleblock";
            Sheet_titleblock.Size = new System.Drawing.Size(299, 21);
            Sheet_titleblock.TabIndex = 79;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 112);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(113, 13);
            label3.TabIndex = 103;
            label3.Text = "Titleblock Margins(cm)";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(101, 132);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(26, 13);
            label4.TabIndex = 104;
            label4.Text = "Top";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(99, 158);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(40, 13);
            label5.TabIndex = 105;
            label5.Text = "Bottom";
            // 
            // Sheet_Margin_Top
            // 
            Sheet_Margin_Top.Location = new System.Drawing.Point(145, 129);
            Sheet_Margin_Top.Name = "Sheet_Margin_Top";
            Sheet_Margin_Top.Size = new System.Drawing.Size(100, 20);
            Sheet_Margin_Top.TabIndex = 106;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(270, 132);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(25, 13);
            label6.TabIndex = 107;
            label6.Text = "Left";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(270, 158);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(32, 13);
            label7.TabIndex = 108;
            label7.Text = "Right";
            // 
            // Sheet_Margin_Bottom
            // 
            Sheet_Margin_Bottom.Location = new System.Drawing.Point(145, 155);
            Sheet_Margin_Bottom.Name = "Sheet_Margin_Bottom";
            Sheet_Margin_Bottom.Size = new System.Drawing.Size(100, 20);
            Sheet_Margin_Bottom.TabIndex = 109;
            // 
            // Sheet_Margin_Right
            // 
            Sheet_Margin_Right.Location = new System.Drawing.Point(301, 155);
            Sheet_Margin_Right.Name = "Sheet_Margin_Right";
            Sheet_Margin_Right.Size = new System.Drawing.Size(100, 20);
            Sheet_Margin_Right.TabIndex = 111;
            // 
            // Sheet_Margin_Left
            // 
            Sheet_Margin_Left.Location = new System.Drawing.Point(301, 129);
            Sheet_Margin_Left.Name = "Sheet_Margin_Left";
            Sheet_Margin_Left.Size = new System.Drawing.Size(100, 20);
            Sheet_Margin_Left.TabIndex = 110;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label8.Location = new System.Drawing.Point(444, 9);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(52, 18);
            label8.TabIndex = 112;
            label8.Text = "Views";
            // 
            // CT_1
            // 
            CT_1.AutoSize = true;
            CT_1.Location = new System.Drawing.Point(435, 283);
            CT_1.Name = "CT_1";
            CT_1.Size = new System.Drawing.Size(32, 17);
            CT_1.TabIndex = 113;
            CT_1.Text = "1";
            CT_1.UseVisualStyleBackColor = true;
            CT_1.CheckedChanged += CT_1_CheckedChanged;
            // 
            // CT_1_View_Type
            // 
            CT_1_View_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_1_View_Type.FormattingEnabled = true;
            CT_1_View_Type.Location = new System.Drawing.Point(466, 281);
            CT_1_View_Type.Name = "CT_1_View_Type";
            CT_1_View_Type.Size = new System.Drawing.Size(114, 21);
            CT_1_View_Type.TabIndex = 114;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(583, 256);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(77, 13);
            label9.TabIndex = 115;
            label9.Text = "View Template";
            // 
            // CT_1_View_Template
            // 
            CT_1_View_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_1_View_Template.FormattingEnabled = true;
            CT_1_View_Template.Location = new System.Drawing.Point(586, 281);
            CT_1_View_Template.Name = "CT_1_View_Template";
            CT_1_View_Template.Size = new System.Drawing.Size(278, 21);
            CT_1_View_Template.TabIndex = 116;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(463, 256);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(57, 13);
            label10.TabIndex = 117;
            label10.Text = "View Type";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(877, 256);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(48, 13);
            label11.TabIndex = 118;
            label11.Text = "New line";
            // 
            // CT_1_New_line
            // 
            CT_1_New_line.AutoSize = true;
            CT_1_New_line.Location = new System.Drawing.Point(891, 284);
            CT_1_New_line.Name = "CT_1_New_line";
            CT_1_New_line.Size = new System.Drawing.Size(15, 14);
            CT_1_New_line.TabIndex = 119;
            CT_1_New_line.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            label13.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label13.Location = new System.Drawing.Point(11, 332);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(337, 1);
            label13.TabIndex = 123;
            label13.Text = "_________________________________________________________";
            // 
            // label14
            // 
            label14.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label14.Location = new System.Drawing.Point(72, 332);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(337, 1);
            label14.TabIndex = 122;
            label14.Text = "_________________________________________________________";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label15.Location = new System.Drawing.Point(1335, 9);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(63, 18);
            label15.TabIndex = 125;
            label15.Text = "Rooms";
            // 
            // Generate_button
            // 
            Generate_button.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            Generate_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            Generate_button.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            Generate_button.Location = new System.Drawing.Point(1337, 684);
            Generate_button.Name = "Generate_button";
            Generate_button.Size = new System.Drawing.Size(382, 40);
            Generate_button.TabIndex = 126;
            Generate_button.Text = "Generate ";
            Generate_button.UseVisualStyleBackColor = false;
            Generate_button.Click += Generate_button_Click;
            // 
            // Legend_View_Name
            // 
            Legend_View_Name.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Legend_View_Name.FormattingEnabled = true;
            Legend_View_Name.Location = new System.Drawing.Point(59, 300);
            Legend_View_Name.Name = "Legend_View_Name";
            Legend_View_Name.Size = new System.Drawing.Size(185, 21);
            Legend_View_Name.TabIndex = 128;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(246, 303);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(48, 13);
            label17.TabIndex = 129;
            label17.Text = "Location";
            // 
            // Legend_View_Location
            // 
            Legend_View_Location.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Legend_View_Location.FormattingEnabled = true;
            Legend_View_Location.Location = new System.Drawing.Point(297, 300);
            Legend_View_Location.Name = "Legend_View_Location";
            Legend_View_Location.Size = new System.Drawing.Size(100, 21);
            Legend_View_Location.TabIndex = 130;
            Legend_View_Location.SelectedIndexChanged += Legend_View_Location_SelectedIndexChanged;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(13, 303);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(35, 13);
            label18.TabIndex = 131;
            label18.Text = "Name";
            // 
            // CT_2_New_line
            // 
            CT_2_New_line.AutoSize = true;
            CT_2_New_line.Location = new System.Drawing.Point(891, 313);
            CT_2_New_line.Name = "CT_2_New_line";
            CT_2_New_line.Size = new System.Drawing.Size(15, 14);
            CT_2_New_line.TabIndex = 135;
            CT_2_New_line.UseVisualStyleBackColor = true;
            // 
            // CT_2_View_Template
            // 
            CT_2_View_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_2_View_Template.FormattingEnabled = true;
            CT_2_View_Template.Location = new System.Drawing.Point(586, 310);
            CT_2_View_Template.Name = "CT_2_View_Template";
            CT_2_View_Template.Size = new System.Drawing.Size(278, 21);
            CT_2_View_Template.TabIndex = 134;
            CT_2_View_Template.SelectedIndexChanged += CT_2_View_Template_SelectedIndexChanged;
            // 
            // CT_2_View_Type
            // 
            CT_2_View_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_2_View_Type.FormattingEnabled = true;
            CT_2_View_Type.Location = new System.Drawing.Point(466, 310);
            CT_2_View_Type.Name = "CT_2_View_Type";
            CT_2_View_Type.Size = new System.Drawing.Size(114, 21);
            CT_2_View_Type.TabIndex = 133;
            // 
            // CT_2
            // 
            CT_2.AutoSize = true;
            CT_2.Location = new System.Drawing.Point(435, 312);
            CT_2.Name = "CT_2";
            CT_2.Size = new System.Drawing.Size(32, 17);
            CT_2.TabIndex = 132;
            CT_2.Text = "2";
            CT_2.UseVisualStyleBackColor = true;
            CT_2.CheckedChanged += CT_2_CheckedChanged;
            // 
            // CT_3_New_line
            // 
            CT_3_New_line.AutoSize = true;
            CT_3_New_line.Location = new System.Drawing.Point(891, 343);
            CT_3_New_line.Name = "CT_3_New_line";
            CT_3_New_line.Size = new System.Drawing.Size(15, 14);
            CT_3_New_line.TabIndex = 140;
            CT_3_New_line.UseVisualStyleBackColor = true;
            // 
            // CT_3_View_Template
            // 
            CT_3_View_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_3_View_Template.FormattingEnabled = true;
            CT_3_View_Template.Location = new System.Drawing.Point(586, 340);
            CT_3_View_Template.Name = "CT_3_View_Template";
            CT_3_View_Template.Size = new System.Drawing.Size(278, 21);
            CT_3_View_Template.TabIndex = 139;
            // 
            // CT_3_View_Type
            // 
            CT_3_View_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_3_View_Type.FormattingEnabled = true;
            CT_3_View_Type.Location = new System.Drawing.Point(466, 339);
            CT_3_View_Type.Name = "CT_3_View_Type";
            CT_3_View_Type.Size = new System.Drawing.Size(114, 21);
            CT_3_View_Type.TabIndex = 138;
            // 
            // CT_3
            // 
            CT_3.AutoSize = true;
            CT_3.Location = new System.Drawing.Point(435, 342);
            CT_3.Name = "CT_3";
            CT_3.Size = new System.Drawing.Size(32, 17);
            CT_3.TabIndex = 137;
            CT_3.Text = "3";
            CT_3.UseVisualStyleBackColor = true;
            CT_3.CheckedChanged += CT_3_CheckedChanged;
            // 
            // CT_4_New_line
            // 
            CT_4_New_line.AutoSize = true;
            CT_4_New_line.Location = new System.Drawing.Point(891, 373);
            CT_4_New_line.Name = "CT_4_New_line";
            CT_4_New_line.Size = new System.Drawing.Size(15, 14);
            CT_4_New_line.TabIndex = 145;
            CT_4_New_line.UseVisualStyleBackColor = true;
            // 
            // CT_4_View_Template
            // 
            CT_4_View_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_4_View_Template.FormattingEnabled = true;
            CT_4_View_Template.Location = new System.Drawing.Point(586, 370);
            CT_4_View_Template.Name = "CT_4_View_Template";
            CT_4_View_Template.Size = new System.Drawing.Size(278, 21);
            CT_4_View_Template.TabIndex = 144;
            // 
            // CT_4_View_Type
            // 
            CT_4_View_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_4_View_Type.FormattingEnabled = true;
            CT_4_View_Type.Location = new System.Drawing.Point(466, 368);
            CT_4_View_Type.Name = "CT_4_View_Type";
            CT_4_View_Type.Size = new System.Drawing.Size(114, 21);
            CT_4_View_Type.TabIndex = 143;
            // 
            // CT_4
            // 
            CT_4.AutoSize = true;
            CT_4.Location = new System.Drawing.Point(435, 372);
            CT_4.Name = "CT_4";
            CT_4.Size = new System.Drawing.Size(32, 17);
            CT_4.TabIndex = 142;
            CT_4.Text = "4";
            CT_4.UseVisualStyleBackColor = true;
            CT_4.CheckedChanged += CT_4_CheckedChanged;
            // 
            // CT_5_New_line
            // 
            CT_5_New_line.AutoSize = true;
            CT_5_New_line.Location = new System.Drawing.Point(891, 403);
            CT_5_New_line.Name = "CT_5_New_line";
            CT_5_New_line.Size = new System.Drawing.Size(15, 14);
            CT_5_New_line.TabIndex = 150;
            CT_5_New_line.UseVisualStyleBackColor = true;
            // 
            // CT_5_View_Template
            // 
            CT_5_View_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_5_View_Template.FormattingEnabled = true;
            CT_5_View_Template.Location = new System.Drawing.Point(586, 400);
            CT_5_View_Template.Name = "CT_5_View_Template";
            CT_5_View_Template.Size = new System.Drawing.Size(278, 21);
            CT_5_View_Template.TabIndex = 149;
            // 
            // CT_5_View_Type
            // 
            CT_5_View_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_5_View_Type.FormattingEnabled = true;
            CT_5_View_Type.Location = new System.Drawing.Point(466, 397);
            CT_5_View_Type.Name = "CT_5_View_Type";
            CT_5_View_Type.Size = new System.Drawing.Size(114, 21);
            CT_5_View_Type.TabIndex = 148;
            // 
            // CT_5
            // 
            CT_5.AutoSize = true;
            CT_5.Location = new System.Drawing.Point(435, 402);
            CT_5.Name = "CT_5";
            CT_5.Size = new System.Drawing.Size(32, 17);
            CT_5.TabIndex = 147;
            CT_5.Text = "5";
            CT_5.UseVisualStyleBackColor = true;
            CT_5.CheckedChanged += CT_5_CheckedChanged;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(444, 41);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(179, 13);
            label19.TabIndex = 152;
            label19.Text = "Gap Between Views - Horizontal(cm)";
            // 
            // Views_Gap_Horizontal
            // 
            Views_Gap_Horizontal.Location = new System.Drawing.Point(753, 38);
            Views_Gap_Horizontal.Name = "Views_Gap_Horizontal";
            Views_Gap_Horizontal.Size = new System.Drawing.Size(113, 20);
            Views_Gap_Horizontal.TabIndex = 153;
            // 
            // Views_Gap_Vertical
            // 
            Views_Gap_Vertical.Location = new System.Drawing.Point(753, 64);
            Views_Gap_Vertical.Name = "Views_Gap_Vertical";
            Views_Gap_Vertical.Size = new System.Drawing.Size(113, 20);
            Views_Gap_Vertical.TabIndex = 155;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(444, 67);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(167, 13);
            label20.TabIndex = 156;
            label20.Text = "Gap Between Views - Vertical(cm)";
            // 
            // Legend_View
            // 
            Legend_View.AutoSize = true;
            Legend_View.Location = new System.Drawing.Point(12, 277);
            Legend_View.Name = "Legend_View";
            Legend_View.Size = new System.Drawing.Size(87, 17);
            Legend_View.TabIndex = 157;
            Legend_View.Text = "Legend view";
            Legend_View.UseVisualStyleBackColor = true;
            Legend_View.CheckedChanged += Legend_View_CheckedChanged;
            // 
            // label12
            // 
            label12.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label12.Location = new System.Drawing.Point(11, 268);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(337, 1);
            label12.TabIndex = 159;
            label12.Text = "_________________________________________________________";
            // 
            // label16
            // 
            label16.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label16.Location = new System.Drawing.Point(72, 268);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(337, 1);
            label16.TabIndex = 158;
            label16.Text = "_________________________________________________________";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(444, 97);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(206, 13);
            label21.TabIndex = 161;
            label21.Text = "Minimum width of elevations by edge (cm) ";
            label21.Click += label21_Click;
            // 
            // Views_Min_Elevation_Width
            // 
            Views_Min_Elevation_Width.Location = new System.Drawing.Point(753, 94);
            Views_Min_Elevation_Width.Name = "Views_Min_Elevation_Width";
            Views_Min_Elevation_Width.Size = new System.Drawing.Size(113, 20);
            Views_Min_Elevation_Width.TabIndex = 160;
            Views_Min_Elevation_Width.TextChanged += Views_Min_Elevation_Width_TextChanged;
            // 
            // CT_6_New_line
            // 
            CT_6_New_line.AutoSize = true;
            CT_6_New_line.Location = new System.Drawing.Point(891, 430);
            CT_6_New_line.Name = "CT_6_New_line";
            CT_6_New_line.Size = new System.Drawing.Size(15, 14);
            CT_6_New_line.TabIndex = 165;
            CT_6_New_line.UseVisualStyleBackColor = true;
            // 
            // CT_6_View_Template
            // 
            CT_6_View_Template.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_6_View_Template.FormattingEnabled = true;
            CT_6_View_Template.Location = new System.Drawing.Point(586, 427);
            CT_6_View_Template.Name = "CT_6_View_Template";
            CT_6_View_Template.Size = new System.Drawing.Size(278, 21);
            CT_6_View_Template.TabIndex = 164;
            // 
            // CT_6_View_Type
            // 
            CT_6_View_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_6_View_Type.FormattingEnabled = true;
            CT_6_View_Type.Location = new System.Drawing.Point(466, 426);
            CT_6_View_Type.Name = "CT_6_View_Type";
            CT_6_View_Type.Size = new System.Drawing.Size(114, 21);
            CT_6_View_Type.TabIndex = 163;
            // 
            // CT_6
            // 
            CT_6.AutoSize = true;
            CT_6.Location = new System.Drawing.Point(435, 429);
            CT_6.Name = "CT_6";
            CT_6.Size = new System.Drawing.Size(32, 17);
            CT_6.TabIndex = 162;
            CT_6.Text = "6";
            CT_6.UseVisualStyleBackColor = true;
            CT_6.CheckedChanged += CT_6_CheckedChanged;
            // 
            // Rooms_list
            // 
            Rooms_list.CheckBoxes = true;
            Rooms_list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { Room_Name, Room_Number });
            Rooms_list.FullRowSelect = true;
            Rooms_list.GridLines = true;
            Rooms_list.HideSelection = false;
            Rooms_list.Location = new System.Drawing.Point(1338, 109);
            Rooms_list.Name = "Rooms_list";
            Rooms_list.Size = new System.Drawing.Size(378, 569);
            Rooms_list.TabIndex = 124;
            Rooms_list.UseCompatibleStateImageBehavior = false;
            Rooms_list.View = System.Windows.Forms.View.Details;
            Rooms_list.ColumnClick += Rooms_list_ColumnClick;
            Rooms_list.SelectedIndexChanged += Rooms_list_SelectedIndexChanged;
            // 
            // Room_Name
            // 
            Room_Name.Text = "Name";
            Room_Name.Width = 180;
            // 
            // Room_Number
            // 
            Room_Number.Text = "Number";
            Room_Number.Width = 180;
            // 
            // Rooms_Filter_Value1
            // 
            Rooms_Filter_Value1.Location = new System.Drawing.Point(1517, 42);
            Rooms_Filter_Value1.Name = "Rooms_Filter_Value1";
            Rooms_Filter_Value1.Size = new System.Drawing.Size(199, 20);
            Rooms_Filter_Value1.TabIndex = 167;
            Rooms_Filter_Value1.TextChanged += Rooms_Filter_Name_TextChanged;
            // 
            // label24
            // 
            label24.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label24.Location = new System.Drawing.Point(71, 596);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(337, 1);
            label24.TabIndex = 169;
            label24.Text = "_________________________________________________________";
            // 
            // label29
            // 
            label29.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label29.Location = new System.Drawing.Point(15, 596);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(337, 1);
            label29.TabIndex = 168;
            label29.Text = "_________________________________________________________";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(261, 370);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(46, 13);
            label30.TabIndex = 177;
            label30.Text = "Start Nr.";
            // 
            // Sheet_Numbering_Padding
            // 
            Sheet_Numbering_Padding.Location = new System.Drawing.Point(192, 386);
            Sheet_Numbering_Padding.Name = "Sheet_Numbering_Padding";
            Sheet_Numbering_Padding.Size = new System.Drawing.Size(58, 20);
            Sheet_Numbering_Padding.TabIndex = 176;
            Sheet_Numbering_Padding.TextChanged += Sheet_Numbering_Padding_TextChanged;
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(190, 370);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(62, 13);
            label31.TabIndex = 175;
            label31.Text = "Padding 0's";
            // 
            // Sheet_Numbering_Suffix
            // 
            Sheet_Numbering_Suffix.Location = new System.Drawing.Point(343, 398);
            Sheet_Numbering_Suffix.Name = "Sheet_Numbering_Suffix";
            Sheet_Numbering_Suffix.Size = new System.Drawing.Size(63, 20);
            Sheet_Numbering_Suffix.TabIndex = 173;
            // 
            // Sheet_Numbering_StartNr
            // 
            Sheet_Numbering_StartNr.Location = new System.Drawing.Point(264, 386);
            Sheet_Numbering_StartNr.Name = "Sheet_Numbering_StartNr";
            Sheet_Numbering_StartNr.Size = new System.Drawing.Size(60, 20);
            Sheet_Numbering_StartNr.TabIndex = 172;
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(340, 382);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(33, 13);
            label33.TabIndex = 171;
            label33.Text = "Suffix";
            // 
            // Sheet_Numbering_Prefix
            // 
            Sheet_Numbering_Prefix.Location = new System.Drawing.Point(16, 399);
            Sheet_Numbering_Prefix.Name = "Sheet_Numbering_Prefix";
            Sheet_Numbering_Prefix.Size = new System.Drawing.Size(63, 20);
            Sheet_Numbering_Prefix.TabIndex = 174;
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new System.Drawing.Point(17, 383);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(33, 13);
            label34.TabIndex = 170;
            label34.Text = "Prefix";
            // 
            // groupBox1
            // 
            groupBox1.BackColor = System.Drawing.Color.White;
            groupBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            groupBox1.Controls.Add(label35);
            groupBox1.Controls.Add(Sheet_Numbering_Combo_Parameter);
            groupBox1.Controls.Add(Sheet_Numbering_Radio_Number);
            groupBox1.Controls.Add(Sheet_Numbering_Radio_Parameter);
            groupBox1.Location = new System.Drawing.Point(97, 361);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(235, 91);
            groupBox1.TabIndex = 178;
            groupBox1.TabStop = false;
            // 
            // label35
            // 
            label35.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            label35.Location = new System.Drawing.Point(-84, 90);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(337, 1);
            label35.TabIndex = 169;
            label35.Text = "_________________________________________________________";
            // 
            // Sheet_Numbering_Combo_Parameter
            // 
            Sheet_Numbering_Combo_Parameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Sheet_Numbering_Combo_Parameter.FormattingEnabled = true;
            Sheet_Numbering_Combo_Parameter.Location = new System.Drawing.Point(95, 55);
            Sheet_Numbering_Combo_Parameter.Name = "Sheet_Numbering_Combo_Parameter";
            Sheet_Numbering_Combo_Parameter.Size = new System.Drawing.Size(133, 21);
            Sheet_Numbering_Combo_Parameter.TabIndex = 78;
            // 
            // Sheet_Numbering_Radio_Number
            // 
            Sheet_Numbering_Radio_Number.AutoSize = true;
            Sheet_Numbering_Radio_Number.Location = new System.Drawing.Point(10, 25);
            Sheet_Numbering_Radio_Number.Name = "Sheet_Numbering_Radio_Number";
            Sheet_Numbering_Radio_Number.Size = new System.Drawing.Size(62, 17);
            Sheet_Numbering_Radio_Number.TabIndex = 1;
            Sheet_Numbering_Radio_Number.TabStop = true;
            Sheet_Numbering_Radio_Number.Text = "Number";
            Sheet_Numbering_Radio_Number.UseVisualStyleBackColor = true;
            Sheet_Numbering_Radio_Number.CheckedChanged += Sheet_Numbering_Radio_Number_CheckedChanged;
            // 
            // Sheet_Numbering_Radio_Parameter
            // 
            Sheet_Numbering_Radio_Parameter.AutoSize = true;
            Sheet_Numbering_Radio_Parameter.Location = new System.Drawing.Point(10, 55);
            Sheet_Numbering_Radio_Parameter.Name = "Sheet_Numbering_Radio_Parameter";
            Sheet_Numbering_Radio_Parameter.Size = new System.Drawing.Size(73, 17);
            Sheet_Numbering_Radio_Parameter.TabIndex = 0;
            Sheet_Numbering_Radio_Parameter.TabStop = true;
            Sheet_Numbering_Radio_Parameter.Text = "Parameter";
            Sheet_Numbering_Radio_Parameter.UseVisualStyleBackColor = true;
            Sheet_Numbering_Radio_Parameter.CheckedChanged += Sheet_Numbering_Radio_Parameter_CheckedChanged;
            // 
            // label36
            // 
            label36.BackColor = System.Drawing.SystemColors.AppWorkspace;
            label36.ForeColor = System.Drawing.Color.DimGray;
            label36.Location = new System.Drawing.Point(418, 35);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(1, 650);
            label36.TabIndex = 179;
            label36.Text = "_________________________________________________________";
            // 
            // label37
            // 
            label37.BackColor = System.Drawing.SystemColors.ControlLight;
            label37.Location = new System.Drawing.Point(576, 241);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(337, 1);
            label37.TabIndex = 181;
            label37.Text = "_________________________________________________________";
            label37.Click += label37_Click;
            // 
            // label38
            // 
            label38.BackColor = System.Drawing.SystemColors.ControlLight;
            label38.Location = new System.Drawing.Point(436, 241);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(337, 1);
            label38.TabIndex = 180;
            label38.Text = "_________________________________________________________";
            // 
            // Rooms_Filter_Value2
            // 
            Rooms_Filter_Value2.Location = new System.Drawing.Point(1517, 70);
            Rooms_Filter_Value2.Name = "Rooms_Filter_Value2";
            Rooms_Filter_Value2.Size = new System.Drawing.Size(199, 20);
            Rooms_Filter_Value2.TabIndex = 183;
            Rooms_Filter_Value2.TextChanged += Rooms_Filter_Number_TextChanged;
            // 
            // label40
            // 
            label40.BackColor = System.Drawing.SystemColors.AppWorkspace;
            label40.ForeColor = System.Drawing.Color.DimGray;
            label40.Location = new System.Drawing.Point(943, 35);
            label40.Name = "label40";
            label40.Size = new System.Drawing.Size(1, 650);
            label40.TabIndex = 184;
            label40.Text = "_________________________________________________________";
            // 
            // Paper_Margin_Right
            // 
            Paper_Margin_Right.Location = new System.Drawing.Point(301, 226);
            Paper_Margin_Right.Name = "Paper_Margin_Right";
            Paper_Margin_Right.Size = new System.Drawing.Size(100, 20);
            Paper_Margin_Right.TabIndex = 193;
            // 
            // Paper_Margin_Left
            // 
            Paper_Margin_Left.Location = new System.Drawing.Point(301, 200);
            Paper_Margin_Left.Name = "Paper_Margin_Left";
            Paper_Margin_Left.Size = new System.Drawing.Size(100, 20);
            Paper_Margin_Left.TabIndex = 192;
            // 
            // Paper_Margin_Bottom
            // 
            Paper_Margin_Bottom.Location = new System.Drawing.Point(145, 226);
            Paper_Margin_Bottom.Name = "Paper_Margin_Bottom";
            Paper_Margin_Bottom.Size = new System.Drawing.Size(100, 20);
            Paper_Margin_Bottom.TabIndex = 191;
            // 
            // label41
            // 
            label41.AutoSize = true;
            label41.Location = new System.Drawing.Point(270, 229);
            label41.Name = "label41";
            label41.Size = new System.Drawing.Size(32, 13);
            label41.TabIndex = 190;
            label41.Text = "Right";
            // 
            // label42
            // 
            label42.AutoSize = true;
            label42.Location = new System.Drawing.Point(270, 203);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(25, 13);
            label42.TabIndex = 189;
            label42.Text = "Left";
            // 
            // Paper_Margin_Top
            // 
            Paper_Margin_Top.Location = new System.Drawing.Point(145, 200);
            Paper_Margin_Top.Name = "Paper_Margin_Top";
            Paper_Margin_Top.Size = new System.Drawing.Size(100, 20);
            Paper_Margin_Top.TabIndex = 188;
            // 
            // label43
            // 
            label43.AutoSize = true;
            label43.Location = new System.Drawing.Point(99, 229);
            label43.Name = "label43";
            label43.Size = new System.Drawing.Size(40, 13);
            label43.TabIndex = 187;
            label43.Text = "Bottom";
            // 
            // label44
            // 
            label44.AutoSize = true;
            label44.Location = new System.Drawing.Point(101, 203);
            label44.Name = "label44";
            label44.Size = new System.Drawing.Size(26, 13);
            label44.TabIndex = 186;
            label44.Text = "Top";
            // 
            // label45
            // 
            label45.AutoSize = true;
            label45.Location = new System.Drawing.Point(12, 183);
            label45.Name = "label45";
            label45.Size = new System.Drawing.Size(124, 13);
            label45.TabIndex = 185;
            label45.Text = "Paperspace Margins(cm)";
            // 
            // Viewport_type
            // 
            Viewport_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Viewport_type.FormattingEnabled = true;
            Viewport_type.Location = new System.Drawing.Point(102, 68);
            Viewport_type.Name = "Viewport_type";
            Viewport_type.Size = new System.Drawing.Size(299, 21);
            Viewport_type.TabIndex = 194;
            // 
            // label46
            // 
            label46.AutoSize = true;
            label46.Location = new System.Drawing.Point(11, 71);
            label46.Name = "label46";
            label46.Size = new System.Drawing.Size(71, 13);
            label46.TabIndex = 195;
            label46.Text = "Viewport type";
            // 
            // label56
            // 
            label56.AutoSize = true;
            label56.Location = new System.Drawing.Point(13, 665);
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(80, 13);
            label56.TabIndex = 198;
            label56.Text = "Sheet Category";
            // 
            // label47
            // 
            label47.AutoSize = true;
            label47.Location = new System.Drawing.Point(13, 635);
            label47.Name = "label47";
            label47.Size = new System.Drawing.Size(57, 13);
            label47.TabIndex = 197;
            label47.Text = "Sheet Use";
            // 
            // label48
            // 
            label48.AutoSize = true;
            label48.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label48.Location = new System.Drawing.Point(13, 607);
            label48.Name = "label48";
            label48.Size = new System.Drawing.Size(164, 13);
            label48.TabIndex = 196;
            label48.Text = "Sheet Browser Organization";
            // 
            // Sheet_Category
            // 
            Sheet_Category.Location = new System.Drawing.Point(159, 659);
            Sheet_Category.Name = "Sheet_Category";
            Sheet_Category.Size = new System.Drawing.Size(247, 20);
            Sheet_Category.TabIndex = 202;
            // 
            // Sheet_Use
            // 
            Sheet_Use.Location = new System.Drawing.Point(159, 629);
            Sheet_Use.Name = "Sheet_Use";
            Sheet_Use.Size = new System.Drawing.Size(245, 20);
            Sheet_Use.TabIndex = 201;
            // 
            // label52
            // 
            label52.AutoSize = true;
            label52.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 238);
            label52.Location = new System.Drawing.Point(126, 666);
            label52.Name = "label52";
            label52.Size = new System.Drawing.Size(23, 9);
            label52.TabIndex = 200;
            label52.Text = "value";
            // 
            // label49
            // 
            label49.AutoSize = true;
            label49.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 238);
            label49.Location = new System.Drawing.Point(126, 635);
            label49.Name = "label49";
            label49.Size = new System.Drawing.Size(23, 9);
            label49.TabIndex = 199;
            label49.Text = "value";
            // 
            // groupBox7
            // 
            groupBox7.BackColor = System.Drawing.Color.White;
            groupBox7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            groupBox7.Controls.Add(Rotate_Plans_No);
            groupBox7.Controls.Add(Rotate_Plans_Yes);
            groupBox7.Location = new System.Drawing.Point(695, 188);
            groupBox7.Name = "groupBox7";
            groupBox7.Size = new System.Drawing.Size(170, 34);
            groupBox7.TabIndex = 205;
            groupBox7.TabStop = false;
            // 
            // Rotate_Plans_No
            // 
            Rotate_Plans_No.AutoSize = true;
            Rotate_Plans_No.Location = new System.Drawing.Point(27, 12);
            Rotate_Plans_No.Name = "Rotate_Plans_No";
            Rotate_Plans_No.Size = new System.Drawing.Size(39, 17);
            Rotate_Plans_No.TabIndex = 1;
            Rotate_Plans_No.TabStop = true;
            Rotate_Plans_No.Text = "No";
            Rotate_Plans_No.UseVisualStyleBackColor = true;
            // 
            // Rotate_Plans_Yes
            // 
            Rotate_Plans_Yes.AutoSize = true;
            Rotate_Plans_Yes.Location = new System.Drawing.Point(103, 14);
            Rotate_Plans_Yes.Name = "Rotate_Plans_Yes";
            Rotate_Plans_Yes.Size = new System.Drawing.Size(43, 17);
            Rotate_Plans_Yes.TabIndex = 0;
            Rotate_Plans_Yes.TabStop = true;
            Rotate_Plans_Yes.Text = "Yes";
            Rotate_Plans_Yes.UseVisualStyleBackColor = true;
            // 
            // label80
            // 
            label80.AutoSize = true;
            label80.Location = new System.Drawing.Point(445, 174);
            label80.Name = "label80";
            label80.Size = new System.Drawing.Size(93, 13);
            label80.TabIndex = 206;
            label80.Text = "Floorplans rotation";
            // 
            // label50
            // 
            label50.BackColor = System.Drawing.SystemColors.ControlLight;
            label50.Location = new System.Drawing.Point(574, 158);
            label50.Name = "label50";
            label50.Size = new System.Drawing.Size(337, 1);
            label50.TabIndex = 208;
            label50.Text = "_________________________________________________________";
            // 
            // label51
            // 
            label51.BackColor = System.Drawing.SystemColors.ControlLight;
            label51.Location = new System.Drawing.Point(434, 158);
            label51.Name = "label51";
            label51.Size = new System.Drawing.Size(337, 1);
            label51.TabIndex = 207;
            label51.Text = "_________________________________________________________";
            // 
            // label55
            // 
            label55.AutoSize = true;
            label55.Location = new System.Drawing.Point(562, 200);
            label55.Name = "label55";
            label55.Size = new System.Drawing.Size(127, 13);
            label55.TabIndex = 212;
            label55.Text = "Automatically rotate plans";
            // 
            // Rooms_Filter_Param1
            // 
            Rooms_Filter_Param1.FormattingEnabled = true;
            Rooms_Filter_Param1.Location = new System.Drawing.Point(1338, 42);
            Rooms_Filter_Param1.Name = "Rooms_Filter_Param1";
            Rooms_Filter_Param1.Size = new System.Drawing.Size(162, 21);
            Rooms_Filter_Param1.TabIndex = 213;
            // 
            // Rooms_Filter_Param2
            // 
            Rooms_Filter_Param2.FormattingEnabled = true;
            Rooms_Filter_Param2.Location = new System.Drawing.Point(1338, 70);
            Rooms_Filter_Param2.Name = "Rooms_Filter_Param2";
            Rooms_Filter_Param2.Size = new System.Drawing.Size(162, 21);
            Rooms_Filter_Param2.TabIndex = 214;
            // 
            // label22
            // 
            label22.BackColor = System.Drawing.SystemColors.ControlLight;
            label22.Location = new System.Drawing.Point(576, 458);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(337, 1);
            label22.TabIndex = 216;
            label22.Text = "_________________________________________________________";
            // 
            // label39
            // 
            label39.BackColor = System.Drawing.SystemColors.ControlLight;
            label39.Location = new System.Drawing.Point(436, 458);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(337, 1);
            label39.TabIndex = 215;
            label39.Text = "_________________________________________________________";
            // 
            // CT_6_ViewNameParameter
            // 
            CT_6_ViewNameParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_6_ViewNameParameter.FormattingEnabled = true;
            CT_6_ViewNameParameter.Location = new System.Drawing.Point(466, 660);
            CT_6_ViewNameParameter.Name = "CT_6_ViewNameParameter";
            CT_6_ViewNameParameter.Size = new System.Drawing.Size(114, 21);
            CT_6_ViewNameParameter.TabIndex = 223;
            // 
            // CT_5_ViewNameParameter
            // 
            CT_5_ViewNameParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_5_ViewNameParameter.FormattingEnabled = true;
            CT_5_ViewNameParameter.Location = new System.Drawing.Point(466, 631);
            CT_5_ViewNameParameter.Name = "CT_5_ViewNameParameter";
            CT_5_ViewNameParameter.Size = new System.Drawing.Size(114, 21);
            CT_5_ViewNameParameter.TabIndex = 222;
            // 
            // CT_4_ViewNameParameter
            // 
            CT_4_ViewNameParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_4_ViewNameParameter.FormattingEnabled = true;
            CT_4_ViewNameParameter.Location = new System.Drawing.Point(466, 602);
            CT_4_ViewNameParameter.Name = "CT_4_ViewNameParameter";
            CT_4_ViewNameParameter.Size = new System.Drawing.Size(114, 21);
            CT_4_ViewNameParameter.TabIndex = 221;
            // 
            // CT_3_ViewNameParameter
            // 
            CT_3_ViewNameParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_3_ViewNameParameter.FormattingEnabled = true;
            CT_3_ViewNameParameter.Location = new System.Drawing.Point(466, 573);
            CT_3_ViewNameParameter.Name = "CT_3_ViewNameParameter";
            CT_3_ViewNameParameter.Size = new System.Drawing.Size(114, 21);
            CT_3_ViewNameParameter.TabIndex = 220;
            // 
            // CT_2_ViewNameParameter
            // 
            CT_2_ViewNameParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_2_ViewNameParameter.FormattingEnabled = true;
            CT_2_ViewNameParameter.Location = new System.Drawing.Point(466, 544);
            CT_2_ViewNameParameter.Name = "CT_2_ViewNameParameter";
            CT_2_ViewNameParameter.Size = new System.Drawing.Size(114, 21);
            CT_2_ViewNameParameter.TabIndex = 219;
            // 
            // CT_1_ViewNameParameter
            // 
            CT_1_ViewNameParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CT_1_ViewNameParameter.FormattingEnabled = true;
            CT_1_ViewNameParameter.Location = new System.Drawing.Point(466, 515);
            CT_1_ViewNameParameter.Name = "CT_1_ViewNameParameter";
            CT_1_ViewNameParameter.Size = new System.Drawing.Size(114, 21);
            CT_1_ViewNameParameter.TabIndex = 218;
            // 
            // label57
            // 
            label57.AutoSize = true;
            label57.Location = new System.Drawing.Point(436, 521);
            label57.Name = "label57";
            label57.Size = new System.Drawing.Size(13, 13);
            label57.TabIndex = 224;
            label57.Text = "1";
            // 
            // label58
            // 
            label58.AutoSize = true;
            label58.Location = new System.Drawing.Point(436, 550);
            label58.Name = "label58";
            label58.Size = new System.Drawing.Size(13, 13);
            label58.TabIndex = 225;
            label58.Text = "2";
            // 
            // label59
            // 
            label59.AutoSize = true;
            label59.Location = new System.Drawing.Point(437, 579);
            label59.Name = "label59";
            label59.Size = new System.Drawing.Size(13, 13);
            label59.TabIndex = 226;
            label59.Text = "3";
            // 
            // label60
            // 
            label60.AutoSize = true;
            label60.Location = new System.Drawing.Point(437, 608);
            label60.Name = "label60";
            label60.Size = new System.Drawing.Size(13, 13);
            label60.TabIndex = 227;
            label60.Text = "4";
            // 
            // label61
            // 
            label61.AutoSize = true;
            label61.Location = new System.Drawing.Point(436, 637);
            label61.Name = "label61";
            label61.Size = new System.Drawing.Size(13, 13);
            label61.TabIndex = 228;
            label61.Text = "5";
            // 
            // label62
            // 
            label62.AutoSize = true;
            label62.Location = new System.Drawing.Point(436, 666);
            label62.Name = "label62";
            label62.Size = new System.Drawing.Size(13, 13);
            label62.TabIndex = 229;
            label62.Text = "6";
            // 
            // CT_1_ViewNameText
            // 
            CT_1_ViewNameText.Location = new System.Drawing.Point(586, 516);
            CT_1_ViewNameText.Name = "CT_1_ViewNameText";
            CT_1_ViewNameText.Size = new System.Drawing.Size(278, 20);
            CT_1_ViewNameText.TabIndex = 230;
            // 
            // CT_2_ViewNameText
            // 
            CT_2_ViewNameText.Location = new System.Drawing.Point(586, 545);
            CT_2_ViewNameText.Name = "CT_2_ViewNameText";
            CT_2_ViewNameText.Size = new System.Drawing.Size(278, 20);
            CT_2_ViewNameText.TabIndex = 231;
            // 
            // CT_3_ViewNameText
            // 
            CT_3_ViewNameText.Location = new System.Drawing.Point(586, 574);
            CT_3_ViewNameText.Name = "CT_3_ViewNameText";
            CT_3_ViewNameText.Size = new System.Drawing.Size(278, 20);
            CT_3_ViewNameText.TabIndex = 232;
            // 
            // CT_4_ViewNameText
            // 
            CT_4_ViewNameText.Location = new System.Drawing.Point(586, 603);
            CT_4_ViewNameText.Name = "CT_4_ViewNameText";
            CT_4_ViewNameText.Size = new System.Drawing.Size(278, 20);
            CT_4_ViewNameText.TabIndex = 233;
            // 
            // CT_5_ViewNameText
            // 
            CT_5_ViewNameText.Location = new System.Drawing.Point(586, 632);
            CT_5_ViewNameText.Name = "CT_5_ViewNameText";
            CT_5_ViewNameText.Size = new System.Drawing.Size(278, 20);
            CT_5_ViewNameText.TabIndex = 234;
            // 
            // CT_6_ViewNameText
            // 
            CT_6_ViewNameText.Location = new System.Drawing.Point(588, 661);
            CT_6_ViewNameText.Name = "CT_6_ViewNameText";
            CT_6_ViewNameText.Size = new System.Drawing.Size(278, 20);
            CT_6_ViewNameText.TabIndex = 235;
            // 
            // label63
            // 
            label63.AutoSize = true;
            label63.Location = new System.Drawing.Point(463, 496);
            label63.Name = "label63";
            label63.Size = new System.Drawing.Size(81, 13);
            label63.TabIndex = 236;
            label63.Text = "View Parameter";
            // 
            // label54
            // 
            label54.AutoSize = true;
            label54.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label54.Location = new System.Drawing.Point(437, 465);
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(152, 13);
            label54.TabIndex = 237;
            label54.Text = "View Naming Convention:";
            // 
            // label64
            // 
            label64.AutoSize = true;
            label64.Location = new System.Drawing.Point(585, 496);
            label64.Name = "label64";
            label64.Size = new System.Drawing.Size(33, 13);
            label64.TabIndex = 238;
            label64.Text = "Suffix";
            // 
            // label65
            // 
            label65.BackColor = System.Drawing.SystemColors.AppWorkspace;
            label65.ForeColor = System.Drawing.Color.DimGray;
            label65.Location = new System.Drawing.Point(1307, 31);
            label65.Name = "label65";
            label65.Size = new System.Drawing.Size(1, 650);
            label65.TabIndex = 240;
            label65.Text = "_________________________________________________________";
            // 
            // label66
            // 
            label66.AutoSize = true;
            label66.Location = new System.Drawing.Point(1027, 561);
            label66.Name = "label66";
            label66.Size = new System.Drawing.Size(53, 13);
            label66.TabIndex = 275;
            label66.Text = "View type";
            // 
            // CP_ViewType_Drop
            // 
            CP_ViewType_Drop.FormattingEnabled = true;
            CP_ViewType_Drop.Location = new System.Drawing.Point(1091, 558);
            CP_ViewType_Drop.Name = "CP_ViewType_Drop";
            CP_ViewType_Drop.Size = new System.Drawing.Size(185, 21);
            CP_ViewType_Drop.TabIndex = 274;
            // 
            // label67
            // 
            label67.AutoSize = true;
            label67.Location = new System.Drawing.Point(1027, 395);
            label67.Name = "label67";
            label67.Size = new System.Drawing.Size(53, 13);
            label67.TabIndex = 273;
            label67.Text = "View type";
            // 
            // FP_ViewType_Drop
            // 
            FP_ViewType_Drop.FormattingEnabled = true;
            FP_ViewType_Drop.Location = new System.Drawing.Point(1091, 392);
            FP_ViewType_Drop.Name = "FP_ViewType_Drop";
            FP_ViewType_Drop.Size = new System.Drawing.Size(185, 21);
            FP_ViewType_Drop.TabIndex = 272;
            // 
            // label68
            // 
            label68.AutoSize = true;
            label68.Location = new System.Drawing.Point(1027, 116);
            label68.Name = "label68";
            label68.Size = new System.Drawing.Size(53, 13);
            label68.TabIndex = 271;
            label68.Text = "View type";
            // 
            // EV_ViewType_Drop
            // 
            EV_ViewType_Drop.FormattingEnabled = true;
            EV_ViewType_Drop.Location = new System.Drawing.Point(1091, 113);
            EV_ViewType_Drop.Name = "EV_ViewType_Drop";
            EV_ViewType_Drop.Size = new System.Drawing.Size(185, 21);
            EV_ViewType_Drop.TabIndex = 270;
            // 
            // CP_LINE_Drop
            // 
            CP_LINE_Drop.FormattingEnabled = true;
            CP_LINE_Drop.Location = new System.Drawing.Point(1091, 637);
            CP_LINE_Drop.Name = "CP_LINE_Drop";
            CP_LINE_Drop.Size = new System.Drawing.Size(185, 21);
            CP_LINE_Drop.TabIndex = 268;
            // 
            // CP_Masking_Bool
            // 
            CP_Masking_Bool.AutoSize = true;
            CP_Masking_Bool.Location = new System.Drawing.Point(975, 614);
            CP_Masking_Bool.Name = "CP_Masking_Bool";
            CP_Masking_Bool.Size = new System.Drawing.Size(113, 17);
            CP_Masking_Bool.TabIndex = 267;
            CP_Masking_Bool.Text = "Create filled region";
            CP_Masking_Bool.UseVisualStyleBackColor = true;
            // 
            // label69
            // 
            label69.AutoSize = true;
            label69.Location = new System.Drawing.Point(1035, 640);
            label69.Name = "label69";
            label69.Size = new System.Drawing.Size(50, 13);
            label69.TabIndex = 266;
            label69.Text = " line style";
            // 
            // CP_Offset_Text
            // 
            CP_Offset_Text.Location = new System.Drawing.Point(1091, 585);
            CP_Offset_Text.Name = "CP_Offset_Text";
            CP_Offset_Text.Size = new System.Drawing.Size(185, 20);
            CP_Offset_Text.TabIndex = 265;
            // 
            // label72
            // 
            label72.AutoSize = true;
            label72.Location = new System.Drawing.Point(972, 588);
            label72.Name = "label72";
            label72.Size = new System.Drawing.Size(113, 13);
            label72.TabIndex = 264;
            label72.Text = "Crop region offset (cm)";
            // 
            // label73
            // 
            label73.AutoSize = true;
            label73.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label73.Location = new System.Drawing.Point(972, 540);
            label73.Name = "label73";
            label73.Size = new System.Drawing.Size(69, 13);
            label73.TabIndex = 263;
            label73.Text = "Ceilingplan";
            // 
            // FP_LINE_Drop
            // 
            FP_LINE_Drop.FormattingEnabled = true;
            FP_LINE_Drop.Location = new System.Drawing.Point(1091, 471);
            FP_LINE_Drop.Name = "FP_LINE_Drop";
            FP_LINE_Drop.Size = new System.Drawing.Size(185, 21);
            FP_LINE_Drop.TabIndex = 262;
            // 
            // FP_Masking_Bool
            // 
            FP_Masking_Bool.AutoSize = true;
            FP_Masking_Bool.Location = new System.Drawing.Point(975, 448);
            FP_Masking_Bool.Name = "FP_Masking_Bool";
            FP_Masking_Bool.Size = new System.Drawing.Size(113, 17);
            FP_Masking_Bool.TabIndex = 261;
            FP_Masking_Bool.Text = "Create filled region";
            FP_Masking_Bool.UseVisualStyleBackColor = true;
            // 
            // label74
            // 
            label74.AutoSize = true;
            label74.Location = new System.Drawing.Point(1035, 474);
            label74.Name = "label74";
            label74.Size = new System.Drawing.Size(50, 13);
            label74.TabIndex = 260;
            label74.Text = " line style";
            // 
            // FP_Offset_Text
            // 
            FP_Offset_Text.Location = new System.Drawing.Point(1091, 419);
            FP_Offset_Text.Name = "FP_Offset_Text";
            FP_Offset_Text.Size = new System.Drawing.Size(185, 20);
            FP_Offset_Text.TabIndex = 259;
            // 
            // label75
            // 
            label75.AutoSize = true;
            label75.Location = new System.Drawing.Point(972, 422);
            label75.Name = "label75";
            label75.Size = new System.Drawing.Size(113, 13);
            label75.TabIndex = 258;
            label75.Text = "Crop region offset (cm)";
            // 
            // label77
            // 
            label77.AutoSize = true;
            label77.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label77.Location = new System.Drawing.Point(972, 376);
            label77.Name = "label77";
            label77.Size = new System.Drawing.Size(59, 13);
            label77.TabIndex = 257;
            label77.Text = "Floorplan";
            // 
            // EV_LINE_RIGHT_Drop
            // 
            EV_LINE_RIGHT_Drop.FormattingEnabled = true;
            EV_LINE_RIGHT_Drop.Location = new System.Drawing.Point(1091, 282);
            EV_LINE_RIGHT_Drop.Name = "EV_LINE_RIGHT_Drop";
            EV_LINE_RIGHT_Drop.Size = new System.Drawing.Size(185, 21);
            EV_LINE_RIGHT_Drop.TabIndex = 256;
            // 
            // label78
            // 
            label78.AutoSize = true;
            label78.Location = new System.Drawing.Point(1010, 285);
            label78.Name = "label78";
            label78.Size = new System.Drawing.Size(75, 13);
            label78.TabIndex = 255;
            label78.Text = "Right line style";
            // 
            // EV_LINE_LEFT_Drop
            // 
            EV_LINE_LEFT_Drop.FormattingEnabled = true;
            EV_LINE_LEFT_Drop.Location = new System.Drawing.Point(1091, 255);
            EV_LINE_LEFT_Drop.Name = "EV_LINE_LEFT_Drop";
            EV_LINE_LEFT_Drop.Size = new System.Drawing.Size(185, 21);
            EV_LINE_LEFT_Drop.TabIndex = 254;
            // 
            // label79
            // 
            label79.AutoSize = true;
            label79.Location = new System.Drawing.Point(1017, 258);
            label79.Name = "label79";
            label79.Size = new System.Drawing.Size(68, 13);
            label79.TabIndex = 253;
            label79.Text = "Left line style";
            // 
            // EV_LINE_BOTTOM_Drop
            // 
            EV_LINE_BOTTOM_Drop.FormattingEnabled = true;
            EV_LINE_BOTTOM_Drop.Location = new System.Drawing.Point(1091, 228);
            EV_LINE_BOTTOM_Drop.Name = "EV_LINE_BOTTOM_Drop";
            EV_LINE_BOTTOM_Drop.Size = new System.Drawing.Size(185, 21);
            EV_LINE_BOTTOM_Drop.TabIndex = 252;
            // 
            // label81
            // 
            label81.AutoSize = true;
            label81.Location = new System.Drawing.Point(1002, 231);
            label81.Name = "label81";
            label81.Size = new System.Drawing.Size(83, 13);
            label81.TabIndex = 251;
            label81.Text = "Bottom line style";
            // 
            // EV_LINE_TOP_Drop
            // 
            EV_LINE_TOP_Drop.FormattingEnabled = true;
            EV_LINE_TOP_Drop.Location = new System.Drawing.Point(1091, 201);
            EV_LINE_TOP_Drop.Name = "EV_LINE_TOP_Drop";
            EV_LINE_TOP_Drop.Size = new System.Drawing.Size(185, 21);
            EV_LINE_TOP_Drop.TabIndex = 250;
            // 
            // EV_Masking_Bool
            // 
            EV_Masking_Bool.AutoSize = true;
            EV_Masking_Bool.Location = new System.Drawing.Point(975, 169);
            EV_Masking_Bool.Name = "EV_Masking_Bool";
            EV_Masking_Bool.Size = new System.Drawing.Size(113, 17);
            EV_Masking_Bool.TabIndex = 249;
            EV_Masking_Bool.Text = "Create filled region";
            EV_Masking_Bool.UseVisualStyleBackColor = true;
            // 
            // label82
            // 
            label82.AutoSize = true;
            label82.Location = new System.Drawing.Point(1016, 204);
            label82.Name = "label82";
            label82.Size = new System.Drawing.Size(69, 13);
            label82.TabIndex = 248;
            label82.Text = "Top line style";
            // 
            // label83
            // 
            label83.AutoSize = true;
            label83.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label83.Location = new System.Drawing.Point(972, 94);
            label83.Name = "label83";
            label83.Size = new System.Drawing.Size(90, 13);
            label83.TabIndex = 247;
            label83.Text = "Elevation view";
            // 
            // EV_Offset_Text
            // 
            EV_Offset_Text.Location = new System.Drawing.Point(1091, 140);
            EV_Offset_Text.Name = "EV_Offset_Text";
            EV_Offset_Text.Size = new System.Drawing.Size(185, 20);
            EV_Offset_Text.TabIndex = 246;
            // 
            // label84
            // 
            label84.AutoSize = true;
            label84.Location = new System.Drawing.Point(972, 143);
            label84.Name = "label84";
            label84.Size = new System.Drawing.Size(113, 13);
            label84.TabIndex = 245;
            label84.Text = "Crop region offset (cm)";
            // 
            // label85
            // 
            label85.AutoSize = true;
            label85.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label85.Location = new System.Drawing.Point(972, 18);
            label85.Name = "label85";
            label85.Size = new System.Drawing.Size(52, 18);
            label85.TabIndex = 244;
            label85.Text = "Views";
            // 
            // label86
            // 
            label86.AutoSize = true;
            label86.Location = new System.Drawing.Point(994, 62);
            label86.Name = "label86";
            label86.Size = new System.Drawing.Size(86, 13);
            label86.TabIndex = 277;
            label86.Text = "Filled region type";
            // 
            // FilledRegionType_Drop
            // 
            FilledRegionType_Drop.FormattingEnabled = true;
            FilledRegionType_Drop.Location = new System.Drawing.Point(1091, 59);
            FilledRegionType_Drop.Name = "FilledRegionType_Drop";
            FilledRegionType_Drop.Size = new System.Drawing.Size(185, 21);
            FilledRegionType_Drop.TabIndex = 276;
            // 
            // Interior_View_Generator_Form
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            ClientSize = new System.Drawing.Size(1735, 733);
            Controls.Add(label86);
            Controls.Add(FilledRegionType_Drop);
            Controls.Add(label66);
            Controls.Add(CP_ViewType_Drop);
            Controls.Add(label67);
            Controls.Add(FP_ViewType_Drop);
            Controls.Add(label68);
            Controls.Add(EV_ViewType_Drop);
            Controls.Add(CP_LINE_Drop);
            Controls.Add(CP_Masking_Bool);
            Controls.Add(label69);
            Controls.Add(CP_Offset_Text);
            Controls.Add(label72);
            Controls.Add(label73);
            Controls.Add(FP_LINE_Drop);
            Controls.Add(FP_Masking_Bool);
            Controls.Add(label74);
            Controls.Add(FP_Offset_Text);
            Controls.Add(label75);
            Controls.Add(label77);
            Controls.Add(EV_LINE_RIGHT_Drop);
            Controls.Add(label78);
            Controls.Add(EV_LINE_LEFT_Drop);
            Controls.Add(label79);
            Controls.Add(EV_LINE_BOTTOM_Drop);
            Controls.Add(label81);
            Controls.Add(EV_LINE_TOP_Drop);
            Controls.Add(EV_Masking_Bool);
            Controls.Add(label82);
            Controls.Add(label83);
            Controls.Add(EV_Offset_Text);
            Controls.Add(label84);
            Controls.Add(label85);
            Controls.Add(label65);
            Controls.Add(label64);
            Controls.Add(label54);
            Controls.Add(label63);
            Controls.Add(CT_6_ViewNameText);
            Controls.Add(CT_5_ViewNameText);
            Controls.Add(CT_4_ViewNameText);
            Controls.Add(CT_3_ViewNameText);
            Controls.Add(CT_2_ViewNameText);
            Controls.Add(CT_1_ViewNameText);
            Controls.Add(label62);
            Controls.Add(label61);
            Controls.Add(label60);
            Controls.Add(label59);
            Controls.Add(label58);
            Controls.Add(label57);
            Controls.Add(CT_6_ViewNameParameter);
            Controls.Add(CT_5_ViewNameParameter);
            Controls.Add(CT_4_ViewNameParameter);
            Controls.Add(CT_3_ViewNameParameter);
            Controls.Add(CT_2_ViewNameParameter);
            Controls.Add(CT_1_ViewNameParameter);
            Controls.Add(label22);
            Controls.Add(label39);
            Controls.Add(Rooms_Filter_Param2);
            Controls.Add(Rooms_Filter_Param1);
            Controls.Add(label55);
            Controls.Add(label50);
            Controls.Add(label51);
            Controls.Add(groupBox7);
            Controls.Add(label80);
            Controls.Add(Sheet_Category);
            Controls.Add(Sheet_Use);
            Controls.Add(label52);
            Controls.Add(label49);
            Controls.Add(label56);
            Controls.Add(label47);
            Controls.Add(label48);
            Controls.Add(Viewport_type);
            Controls.Add(label46);
            Controls.Add(Paper_Margin_Right);
            Controls.Add(Paper_Margin_Left);
            Controls.Add(Paper_Margin_Bottom);
            Controls.Add(label41);
            Controls.Add(label42);
            Controls.Add(Paper_Margin_Top);
            Controls.Add(label43);
            Controls.Add(label44);
            Controls.Add(label45);
            Controls.Add(label40);
            Controls.Add(Rooms_Filter_Value2);
            Controls.Add(label37);
            Controls.Add(label38);
            Controls.Add(label36);
            Controls.Add(label30);
            Controls.Add(Sheet_Numbering_Padding);
            Controls.Add(label31);
            Controls.Add(Sheet_Numbering_Suffix);
            Controls.Add(Sheet_Numbering_StartNr);
            Controls.Add(label33);
            Controls.Add(Sheet_Numbering_Prefix);
            Controls.Add(label34);
            Controls.Add(groupBox1);
            Controls.Add(label24);
            Controls.Add(label29);
            Controls.Add(Rooms_Filter_Value1);
            Controls.Add(CT_6_New_line);
            Controls.Add(CT_6_View_Template);
            Controls.Add(CT_6_View_Type);
            Controls.Add(CT_6);
            Controls.Add(label21);
            Controls.Add(Views_Min_Elevation_Width);
            Controls.Add(label12);
            Controls.Add(label16);
            Controls.Add(Legend_View);
            Controls.Add(label20);
            Controls.Add(Views_Gap_Vertical);
            Controls.Add(Views_Gap_Horizontal);
            Controls.Add(label19);
            Controls.Add(CT_5_New_line);
            Controls.Add(CT_5_View_Template);
            Controls.Add(CT_5_View_Type);
            Controls.Add(CT_5);
            Controls.Add(CT_4_New_line);
            Controls.Add(CT_4_View_Template);
            Controls.Add(CT_4_View_Type);
            Controls.Add(CT_4);
            Controls.Add(CT_3_New_line);
            Controls.Add(CT_3_View_Template);
            Controls.Add(CT_3_View_Type);
            Controls.Add(CT_3);
            Controls.Add(CT_2_New_line);
            Controls.Add(CT_2_View_Template);
            Controls.Add(CT_2_View_Type);
            Controls.Add(CT_2);
            Controls.Add(label18);
            Controls.Add(Legend_View_Location);
            Controls.Add(label17);
            Controls.Add(Legend_View_Name);
            Controls.Add(Generate_button);
            Controls.Add(label15);
            Controls.Add(Rooms_list);
            Controls.Add(label13);
            Controls.Add(label14);
            Controls.Add(CT_1_New_line);
            Controls.Add(label11);
            Controls.Add(label10);
            Controls.Add(CT_1_View_Template);
            Controls.Add(label9);
            Controls.Add(CT_1_View_Type);
            Controls.Add(CT_1);
            Controls.Add(label8);
            Controls.Add(Sheet_Margin_Right);
            Controls.Add(Sheet_Margin_Left);
            Controls.Add(Sheet_Margin_Bottom);
            Controls.Add(label7);
            Controls.Add(label6);
            Controls.Add(Sheet_Margin_Top);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(Sheet_titleblock);
            Controls.Add(label2);
            Controls.Add(label71);
            Controls.Add(label76);
            Controls.Add(label27);
            Controls.Add(Sheet_Naming_Padding);
            Controls.Add(label70);
            Controls.Add(label32);
            Controls.Add(label25);
            Controls.Add(Sheet_Naming_Suffix);
            Controls.Add(Sheet_Naming_StartNr);
            Controls.Add(label28);
            Controls.Add(Sheet_Naming_Prefix);
            Controls.Add(label26);
            Controls.Add(groupBox3);
            Controls.Add(label1);
            ForeColor = System.Drawing.Color.Black;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "Interior_View_Generator_Form";
            Text = "cybeNex RoomDocs";
            Load += Interior_View_Generator_Form_Load;
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox7.ResumeLayout(false);
            groupBox7.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox Sheet_Naming_Suffix;
        private System.Windows.Forms.TextBox Sheet_Naming_StartNr;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox Sheet_Naming_Prefix;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.ComboBox Sheet_Naming_Combo_Parameter;
        private System.Windows.Forms.RadioButton Sheet_Naming_Radio_Number;
        private System.Windows.Forms.RadioButton Sheet_Naming_Radio_Parameter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Sheet_titleblock;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox Sheet_Margin_Top;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox Sheet_Margin_Bottom;
        private System.Windows.Forms.TextBox Sheet_Margin_Right;
        private System.Windows.Forms.TextBox Sheet_Margin_Left;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox CT_1;
        private System.Windows.Forms.ComboBox CT_1_View_Type;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox CT_1_View_Template;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox CT_1_New_line;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button Generate_button;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox CT_2_New_line;
        private System.Windows.Forms.ComboBox CT_2_View_Template;
        private System.Windows.Forms.ComboBox CT_2_View_Type;
        private System.Windows.Forms.CheckBox CT_2;
        private System.Windows.Forms.CheckBox CT_3_New_line;
        private System.Windows.Forms.ComboBox CT_3_View_Template;
        private System.Windows.Forms.ComboBox CT_3_View_Type;
        private System.Windows.Forms.CheckBox CT_3;
        private System.Windows.Forms.CheckBox CT_4_New_line;
        private System.Windows.Forms.ComboBox CT_4_View_Template;
        private System.Windows.Forms.ComboBox CT_4_View_Type;
        private System.Windows.Forms.CheckBox CT_4;
        private System.Windows.Forms.CheckBox CT_5_New_line;
        private System.Windows.Forms.ComboBox CT_5_View_Template;
        private System.Windows.Forms.ComboBox CT_5_View_Type;
        private System.Windows.Forms.CheckBox CT_5;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.CheckBox Legend_View;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label21;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.CheckBox CT_6_New_line;
        private System.Windows.Forms.ComboBox CT_6_View_Template;
        private System.Windows.Forms.ComboBox CT_6_View_Type;
        private System.Windows.Forms.CheckBox CT_6;
        private System.Windows.Forms.ColumnHeader Room_Name;
        private System.Windows.Forms.ColumnHeader Room_Number;
        private System.Windows.Forms.TextBox Rooms_Filter_Value1;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox Sheet_Numbering_Suffix;
        private System.Windows.Forms.TextBox Sheet_Numbering_StartNr;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox Sheet_Numbering_Prefix;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.ComboBox Sheet_Numbering_Combo_Parameter;
        private System.Windows.Forms.RadioButton Sheet_Numbering_Radio_Number;
        private System.Windows.Forms.RadioButton Sheet_Numbering_Radio_Parameter;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox Rooms_Filter_Value2;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox Paper_Margin_Right;
        private System.Windows.Forms.TextBox Paper_Margin_Left;
        private System.Windows.Forms.TextBox Paper_Margin_Bottom;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox Paper_Margin_Top;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.ComboBox Viewport_type;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton Rotate_Plans_No;
        private System.Windows.Forms.RadioButton Rotate_Plans_Yes;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.ComboBox Rooms_Filter_Param1;
        private System.Windows.Forms.ComboBox Rooms_Filter_Param2;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.ComboBox CT_6_ViewNameParameter;
        private System.Windows.Forms.ComboBox CT_5_ViewNameParameter;
        private System.Windows.Forms.ComboBox CT_4_ViewNameParameter;
        private System.Windows.Forms.ComboBox CT_3_ViewNameParameter;
        private System.Windows.Forms.ComboBox CT_2_ViewNameParameter;
        private System.Windows.Forms.ComboBox CT_1_ViewNameParameter;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.TextBox CT_1_ViewNameText;
        private System.Windows.Forms.TextBox CT_2_ViewNameText;
        private System.Windows.Forms.TextBox CT_3_ViewNameText;
        private System.Windows.Forms.TextBox CT_4_ViewNameText;
        private System.Windows.Forms.TextBox CT_5_ViewNameText;
        private System.Windows.Forms.TextBox CT_6_ViewNameText;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.ComboBox CP_ViewType_Drop;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.ComboBox FP_ViewType_Drop;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.ComboBox EV_ViewType_Drop;
        private System.Windows.Forms.ComboBox CP_LINE_Drop;
        private System.Windows.Forms.CheckBox CP_Masking_Bool;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.ComboBox FP_LINE_Drop;
        private System.Windows.Forms.CheckBox FP_Masking_Bool;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.ComboBox EV_LINE_RIGHT_Drop;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.ComboBox EV_LINE_LEFT_Drop;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.ComboBox EV_LINE_BOTTOM_Drop;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.ComboBox EV_LINE_TOP_Drop;
        private System.Windows.Forms.CheckBox EV_Masking_Bool;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.ComboBox FilledRegionType_Drop;
    }
}
