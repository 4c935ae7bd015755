/*
 * Shows a control enlarged in its own window and hands it back on close: the caller sets Content
 * and OldParent, and the FormClosed handler reparents Content to OldParent.
 */
using System.Windows.Forms;

namespace VisionKit {
    /// <summary>
    /// 放大
    /// </summary>
    public partial class FormZoom : Form {
        private Control oldParent;

        public Control OldParent {
            get { return oldParent; }
            set { oldParent = value; }
        }
        private Control content;

        public Control Content {
            get { return content; }
            set { content = value; }
        }
        /// <summary>
        /// 还原内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormZoom_FormClosed(object sender, FormClosedEventArgs e) {
            // Content must be set before the form closes; assigning Parent also removes it from
            // this form's controls.
            content.Parent = oldParent;
        }

        public FormZoom() {
            InitializeComponent();
        }
    }
}
