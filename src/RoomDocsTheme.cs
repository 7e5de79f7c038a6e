/*
 * Restyles a Windows Forms window in place. Apply pauses layout, switches to DPI scaling, then
 * Visit walks the control tree recursively. Visit sets fonts, colors and flat styles by control
 * type and shortens several label texts. The three fonts belong to the theme and are shared by
 * every styled control, so they are disposed only when the form is disposed. Tab controls get
 * owner-drawn headers, and button-style radio buttons follow their checked state through event
 * handlers that stay attached.
 */
using System;
using System.Drawing;
using WinForms = System.Windows.Forms;

namespace Interior_View_Generator;

internal sealed class RoomDocsTheme : IDisposable {
    /// <summary>
    /// These font instances are assigned to many controls at once, so disposing them while the form
    /// lives would leave those controls with disposed fonts.
    /// </summary>
    private readonly Font body = new("Segoe UI", 9), strong = new("Segoe UI", 9, FontStyle.Bold), heading = new("Segoe UI", 11, FontStyle.Bold);
    private static readonly Color Ink = Color.FromArgb(35, 47, 60), Muted = Color.FromArgb(92, 108, 122), Accent = Color.FromArgb(0, 105, 112), Surface = Color.FromArgb(246, 248, 250), Border = Color.FromArgb(213, 221, 228);
    public void Apply(WinForms.Form form) {
        form.SuspendLayout();
        form.AutoScaleMode = WinForms.AutoScaleMode.Dpi;
        Visit(form);
        form.ResumeLayout(true);
        // Ties the theme's lifetime to the form, so the shared fonts outlive every control that
        // uses them.
        form.Disposed += delegate { Dispose(); };
    }
    private void Visit(WinForms.Control c) {
        // Boldness is read before the font is replaced, because the replacement body font is not
        // bold; this is the only way headings are told apart.
        bool isHeading = c is WinForms.Label && c.Font.Bold;
        c.Font = isHeading ? heading : body; c.ForeColor = Ink;
        if (c is WinForms.TabPage || c is WinForms.Form) c.BackColor = Surface;
        else if (c is WinForms.Panel || c is WinForms.GroupBox) c.BackColor = Color.White;
        // The Replace calls run in sequence on the same text, and a label matching none of the
        // phrases keeps its text.
        if (c is WinForms.Label label) { label.Text=label.Text.Replace("Crop region offset (cm)","Crop offset (cm)").Replace("Sheet Numbering Convention:","Sheet numbering").Replace("Sheet Naming Convention:","Sheet naming").Replace("Sheet Browser Organization","Browser organization").Replace("View Naming Convention:","View naming").Replace("Floorplans rotation","Plan orientation").Replace("Gap Between Views - Horizontal(cm)","Horizontal view spacing (cm)").Replace("Gap Between Views - Vertical(cm)","Vertical view spacing (cm)"); label.BackColor = Color.Transparent; if (!isHeading) label.ForeColor = Muted; }
        if (c is WinForms.TextBox box) { box.BackColor=Color.White; box.BorderStyle=WinForms.BorderStyle.FixedSingle; }
        if (c is WinForms.ComboBox combo) { combo.BackColor=Color.White; combo.FlatStyle=WinForms.FlatStyle.Flat; }
        if (c is WinForms.NumericUpDown number) { number.BackColor=Color.White; number.BorderStyle=WinForms.BorderStyle.FixedSingle; }
        if (c is WinForms.ListView list) { list.BackColor=Color.White; list.BorderStyle=WinForms.BorderStyle.FixedSingle; list.GridLines=false; }
        if (c is WinForms.Button button) {
            // Only the control named Generate_button gets the accent fill; every other button is
            // white with a grey border.
            bool primary = c.Name == "Generate_button"; button.FlatStyle = WinForms.FlatStyle.Flat;
            button.FlatAppearance.BorderColor = primary ? Accent : Border; button.FlatAppearance.BorderSize = 1;
            button.BackColor = primary ? Accent : Color.White; button.ForeColor = primary ? Color.White : Ink;
            button.Font = strong; button.UseVisualStyleBackColor = false; button.TextImageRelation = WinForms.TextImageRelation.ImageBeforeText;
            button.FlatAppearance.MouseOverBackColor = primary ? Color.FromArgb(0,85,92) : Surface;
        }
        if (c is WinForms.RadioButton radio && radio.Appearance == WinForms.Appearance.Button) {
            radio.FlatStyle = WinForms.FlatStyle.Flat; radio.FlatAppearance.BorderColor = Border; radio.FlatAppearance.CheckedBackColor = Accent; radio.UseVisualStyleBackColor = false;
            // The handler is run once right away so the starting checked state is shown, then
            // again on each CheckedChanged.
            Action update = () => { radio.BackColor = radio.Checked ? Accent : Color.White; radio.ForeColor = radio.Checked ? Color.White : Ink; };
            radio.CheckedChanged += delegate { update(); }; update();
        }
        if (c is WinForms.TabControl tabs) {
            // Owner drawing with fixed sizes lets the DrawItem handler below paint the tabs; the
            // RoomDocsWorkflow control gets 164 by 36 tabs, others 144 by 30.
            bool workflow=tabs.Name=="RoomDocsWorkflow"; tabs.DrawMode=WinForms.TabDrawMode.OwnerDrawFixed; tabs.SizeMode=WinForms.TabSizeMode.Fixed; tabs.ItemSize=new System.Drawing.Size(workflow?164:144,workflow?36:30); tabs.Padding=new System.Drawing.Point(12,5);
            // Each tab is filled, then its text is drawn inset 12 pixels per side with an
            // ellipsis. The selected tab also gets a 3-pixel accent underline 10 pixels in from
            // each edge, plus a focus rectangle when focused.
            tabs.DrawItem += delegate(object? sender,WinForms.DrawItemEventArgs e) { bool selected=e.Index==tabs.SelectedIndex; using(var bg=new SolidBrush(selected?Color.White:Surface))e.Graphics.FillRectangle(bg,e.Bounds); var rect=e.Bounds; rect.Inflate(-12,0); WinForms.TextRenderer.DrawText(e.Graphics,tabs.TabPages[e.Index].Text,selected?strong:body,rect,selected?Accent:Muted,WinForms.TextFormatFlags.Left|WinForms.TextFormatFlags.VerticalCenter|WinForms.TextFormatFlags.EndEllipsis); if(selected) using(var pen=new Pen(Accent,3))e.Graphics.DrawLine(pen,e.Bounds.Left+10,e.Bounds.Bottom-2,e.Bounds.Right-10,e.Bounds.Bottom-2); if(tabs.Focused&&selected) WinForms.ControlPaint.DrawFocusRectangle(e.Graphics,rect); };
        }
        // Recursion reaches controls nested in panels, group boxes and tab pages, so every
        // descendant is styled.
        foreach (WinForms.Control child in c.Controls) Visit(child);
    }
    /// <summary>
    /// Runs from the form's Disposed handler.
    /// </summary>
    public void Dispose() { body.Dispose(); strong.Dispose(); heading.Dispose(); }
}
