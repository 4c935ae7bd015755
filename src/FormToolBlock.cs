/*
 * Shows a VisionModel's ToolBlock in the VisionPro ToolBlock editor and copies the editor's
 * subject back into the model when the subject changes and when the form closes. On closing, the
 * handler is removed before the subject is cleared, so clearing it cannot reach the handler.
 */
using Cognex.VisionPro;
using Cognex.VisionPro.ToolBlock;
using System;
using System.Windows.Forms;

namespace VisionKit
{
    public partial class FormToolBlock : Form
    {
        private VisionModel _model;
        public FormToolBlock(VisionModel model)
        {
            InitializeComponent();
            _model = model;
            cogToolBlockEdit.Subject = _model.ToolBlock;
            cogToolBlockEdit.SubjectChanged += this.cogToolBlockEdit_SubjectChanged;
            this.Text = model.Name;
        }

        private void FormToolBlock_FormClosing(object sender, FormClosingEventArgs e)
        {
            _model.ToolBlock = this.cogToolBlockEdit.Subject;
            cogToolBlockEdit.SubjectChanged -= this.cogToolBlockEdit_SubjectChanged;
            this.cogToolBlockEdit.Subject = null;
        }

        private void cogToolBlockEdit_SubjectChanged(object sender, EventArgs e)
        {
            // The new subject is stored and the model flagged edited only while the model already
            // holds a ToolBlock. Otherwise the model changes only at closing.
            if (_model.ToolBlock != null)
            {
                _model.ToolBlock = this.cogToolBlockEdit.Subject;
                _model.SetIsEdited();
            }
        }
    }
}
