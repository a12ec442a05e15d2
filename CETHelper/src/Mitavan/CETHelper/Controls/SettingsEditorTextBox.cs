using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using Mitavan.CETHelper.ApplicationLogic.Data;

namespace Mitavan.CETHelper.Controls
{
    /// <summary>
    /// Control to display a string data-bound to a particular property in an object.  Can be bound
    /// to a property in the Browse Settings Dialog in the main CET Designer app.  Even if the object
    /// is set to null, displays a string, with colorization to distinguish from the object's property's
    /// default value.
    /// </summary>
    /// <remarks>
    /// Refer to Command Element Tree Designer, To Do List No. 0115, "Aware", and implementation notes there.
    /// </remarks>
    public partial class SettingsEditorTextBox : UserControl
    {
        /// <summary>
        /// Backing field for DataBoundObject; null means no object is bound and edits only change
        /// the displayed text.
        /// </summary>
        object dataBoundObject = null;

        /// <summary>
        /// Get/Set the Data-Bound Object whose editable string property is shown in this control.  Can be null.
        /// </summary>
        public object DataBoundObject 
        {
            get { return dataBoundObject; }
            set 
            { 
                // The field is stored before Refresh so the reload reads the new object; assigning
                // null leaves the current text as it is.
                dataBoundObject = value;
                Refresh();  // Load data from current DataBoundObject, if any.  If null, no data.
            }
        }

        /// <summary>
        /// Get/Set the name of the (string) Property in DataBoundObject that is to be shown in this control.
        /// </summary>
        public string DataBoundPropertyName { get; set; }

        /// <summary>
        /// Get/Set the default value to for the data-bound string if it is null.
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Get/Set the option for setting the Data Property to null, when the given value is equal to the DefaultValue.
        /// <para>Defaults to false.</para>
        /// </summary>
        public bool NullIfDefault { get; set; }

        /// <summary>
        /// Gets whether the current value of the Text Editor is different from the default value, whether or [null] or some other value.
        /// </summary>
        public bool HasChangedFromDefaultValue
        {
            get
            {
                // A null DefaultValue counts as the empty string, so an empty box is treated as
                // unchanged.
                return textBox1.Text != (DefaultValue ?? "");
            }
        }

        /// <summary>
        /// Get/Set whether the Browse Folder button is to be shown.  Default value is false;
        /// if set to true, shows the Folder Browser Dialog when pressed, and stores the selected folder
        /// as the new value for this settings field.
        /// </summary>
        public bool HasBrowseFolderButton
        {
            get
            {
                return hasBrowseFolderButton;
            }
            set
            {
                // Toggling the button also resizes the editor panel, so the two must stay in step.
                // The value is kept, since the button reads as hidden until the control is shown.
                hasBrowseFolderButton = value;
                browseButton1.Visible = value;
                updateBrowseButton();
            } 
        }
        bool hasBrowseFolderButton = true;

        /// <summary>
        /// Get/Set the associated label for this editor field; used for coloration and enabled/disabled state.
        /// </summary>
        public Label AssociatedLabel { get; set; }


        // Windows Form properties...

        /// <summary>
        /// Public property to access the string displayed; same as reading or writing the
        /// Editor Text Box's Text property.
        /// </summary>
        public override string Text 
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
            } 
        }


        // Windows Form events and controls...

        /// <summary>
        /// Event caused when the Text property of the Text Box Editor is changed in a major way, i.e.
        /// not simple typing into the Text Box, but programmatic change because of loading a new value
        /// or resetting to the default value.
        /// </summary>
        public new event EventHandler TextChanged;

        /// <summary>
        /// Event that is caused after the user performs an Edit - Browse action and applies the given
        /// string to the text box.
        /// </summary>
        public event EventHandler TextChangedAfterBrowse;

        /// <summary>
        /// True only while Refresh writes the text box, so the reload is not written back to the
        /// bound object.
        /// </summary>
        bool refreshingData = false;        // can be used to skip certain code during refresh.


        /// <summary>
        /// Constructor for a Settings Edit Text Box.
        /// </summary>
        public SettingsEditorTextBox()
        {
            InitializeComponent();

            // Typing, Refresh, reset and browse all come through this one handler.
            textBox1.TextChanged += new EventHandler(TextBox1_TextChanged);
            updateBrowseButton();

            // Register event to take specific action AFTER "Browse" (Edit-Browse) has been completed.
            browseButton1.BrowseCompleted += new EventHandler(BrowseButton1_BrowseCompleted);

        }


        /// <summary>
        /// Writes the edited text back to the bound property by reflection, then recolors and
        /// raises the public TextChanged.
        /// </summary>
        void TextBox1_TextChanged(object sender, EventArgs e)
        {
            // Without this guard, loading a value would set it back on the object and raise
            // TextChanged during the reload.
            if (refreshingData) return;  // skip this code during refresh (data already correct in this case).

            string v = textBox1.Text;
            if (NullIfDefault)
            {
                // Only an exact match is stored as null; with a null DefaultValue an empty box
                // still stores the empty string.
                if (DefaultValue == v)
                {
                    v = null;
                }
            }

            if (DataBoundObject != null && !String.IsNullOrEmpty(DataBoundPropertyName))
            {
                Type t = DataBoundObject.GetType();
                // A missing property name makes GetProperty return null, and the write is skipped
                // without error.
                PropertyInfo pi = t.GetProperty(DataBoundPropertyName);
                if (pi != null)
                {
                    // A non-string property reads as null here, so any typed value will differ and
                    // the setter is still called.
                    string currValue = pi.GetValue(DataBoundObject, null) as string;
                    // The setter runs only when the value really changes, which avoids needless
                    // property-change side effects.
                    if (currValue != v)
                    {
                        pi.SetValue(DataBoundObject, v, null);
                    }
                }
            }

            // Appearance is updated even when nothing is bound, so the color still reflects the
            // default.
            updateTextBoxAppearance();

            // The sender passed on is the inner text box, not this control.
            if (TextChanged != null)
            {
                TextChanged(sender, e);
            }
        }

        /// <summary>
        /// Public function to refresh the displayed data in this control.  
        /// <para>Refreshes the display from the current (or new) Data-Bound Object.</para>
        /// </summary>
        /// <remarks>
        /// Notes:<br/>
        /// This case happens during RowChanged:  The row object must be passed here from the caller.
        /// (The Data-Bound Object is the row object in this case.)
        /// <para>The activation (via this call) of "textBox1_TextChanged" causes the
        /// UpdateRowInfo_From_UI of the editor; thus, the refreshingData flag disables that call
        /// during this refresh process.</para>
        /// <para>Caught at compile time, if not passed as parameter to this function,
        /// <br/>"Use of unassigned local variable ..." ("row" in case of RowChanged).</para>
        /// <para>Other fields are loaded &amp; displayed elsewhere in RowChanged using the row object itself.</para>
        /// </remarks>
        public override void Refresh()
        {
            try
            {
                // The flag is cleared in finally, so an exception from a property getter cannot
                // leave write-back switched off.
                refreshingData = true;
                if (DataBoundObject != null && !String.IsNullOrEmpty(DataBoundPropertyName))
                {
                    Type t = DataBoundObject.GetType();
                    PropertyInfo pi = t.GetProperty(DataBoundPropertyName);
                    if (pi != null)
                    {
                        string v = pi.GetValue(DataBoundObject, null) as string;
                        // A null stored by NullIfDefault is shown as the default value, which
                        // reverses the write in the change handler.
                        if (NullIfDefault && v == null)
                        {
                            v = DefaultValue;
                        }
                        // Setting the same text would do nothing, so appearance is refreshed only
                        // when the text actually changes.
                        if (v != textBox1.Text)
                        {
                            textBox1.Text = v;
                            updateTextBoxAppearance();
                        }
                    }
                }
            }
            finally { refreshingData = false; }

            // Runs after the flag is cleared, and also when no object or property is bound.
            base.Refresh();
        }

        /// <summary>
        /// Update the foreground text color for this control.
        /// </summary>
        /// <param name="c"></param>
        public void SetForeColor(Color c)
        {
            textBox1.ForeColor = c;
        }

        /// <summary>
        /// Update the appearance (foreground color) of the Text Editor depending on whether the value is
        /// default or not.
        /// </summary>
        void updateTextBoxAppearance()
        {
            // Black with a hidden reset button means default; blue with a visible reset button
            // means changed.
            bool atDefaultValue = textBox1.Text == (DefaultValue ?? "");
            if (atDefaultValue)
            {
                textBox1.ForeColor = Color.Black;
                btnResetToDefault.Hide();
            }
            else
            {
                textBox1.ForeColor = Color.Blue;
                btnResetToDefault.Show();
            }

            if (AssociatedLabel != null)
            {
                // The label is grayed when at default, the reverse of the text box coloring.
                AssociatedLabel.ForeColor = atDefaultValue ? Color.Gray : Color.Black;
            }
        }

        /// <summary>
        /// Update the display appearance of the Browse Folder button.
        /// </summary>
        void updateBrowseButton()
        {
            // This is actually the SIZE of the editor panel, not the location, but since the button items
            // are in a panel with auto-chop on, we can fit them as a graphical unit if we consider BOTH
            // the location and the size of the editor panel.  Setting the location of the panel to (0,0) in
            // the code below fits the button into place appearance-wise; but doing it this way lets us
            // programmatically fit these panels based on whether they are enabled and visible.
            if (hasBrowseFolderButton)
            {
                // Example: at the designer width of 400 this gives a 370-pixel panel that leaves
                // room for the 26-pixel button.
                panel1.Width = this.Width - 30; // 23+7 = total width of button and panel margin area.
            }
            else
            {
                // Example: at width 400 the panel spans 398 pixels.
                panel1.Width = this.Width - 2;  // Panel Margin area.
            }
        }

        /// <summary>
        /// Resets to the default; with NullIfDefault this writes null back through the change
        /// handler.
        /// </summary>
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            textBox1.Text = DefaultValue;
            textBox1.SelectionLength = 0;
            // Puts the caret at the end; the SelectionLength is set to 0 first.
            textBox1.SelectionStart = textBox1.Text.Length;
            // Clearing ActiveControl takes focus off the box after a reset.
            this.ActiveControl = null;
        }

        /// <summary>
        /// Take "Edit - Browse" action by firing off "TextChangedAfterBrowse" event handler.
        /// (Not all text box editors have "Browse" buttons.)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BrowseButton1_BrowseCompleted(object sender, EventArgs e)
        {
            // Fire off new event for this text changed as result of editor browse actions...
            if (TextChangedAfterBrowse != null)
            {
                // The sender is this control rather than the browse button.
                TextChangedAfterBrowse(this, new EventArgs());
            }
        }

    }
}
