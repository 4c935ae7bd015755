// Stand-in for Cognex VisionPro's tool block and its editor (namespace Cognex.VisionPro.ToolBlock).
// The block holds named input and output terminals but no vision tools: Run runs nothing, so the
// outputs keep the values that the recipe (or a Ran handler) gave them. The editor is a plain
// control that only holds its subject.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cognex.VisionPro.ToolBlock
{
    [Serializable]
    public class CogToolBlockTerminal
    {
        public CogToolBlockTerminal(string name, Type valueType)
        {
            Name = name;
            ValueType = valueType;
        }

        public string Name { get; }
        public Type ValueType { get; }
        public object Value { get; set; }
    }

    [Serializable]
    public class CogToolBlockTerminalCollection
    {
        private readonly List<CogToolBlockTerminal> _terminals = new List<CogToolBlockTerminal>();
        private readonly CogToolBlock _owner;

        internal CogToolBlockTerminalCollection(CogToolBlock owner)
        {
            _owner = owner;
        }

        public void Add(CogToolBlockTerminal terminal)
        {
            _terminals.Add(terminal);
            _owner.OnChanged();
        }

        public bool Contains(string name)
        {
            return _terminals.Exists(t => t.Name == name);
        }

        /// <summary>A missing name throws.</summary>
        public CogToolBlockTerminal this[string name]
        {
            get
            {
                var terminal = _terminals.Find(t => t.Name == name);
                if (terminal == null)
                    throw new ArgumentException("No terminal named " + name + ".", nameof(name));
                return terminal;
            }
        }
    }

    [Serializable]
    public class CogToolBlock
    {
        [field: NonSerialized]
        public event CogChangedEventHandler Changed;
        [field: NonSerialized]
        public event EventHandler Ran;

        public CogToolBlock()
        {
            Inputs = new CogToolBlockTerminalCollection(this);
            Outputs = new CogToolBlockTerminalCollection(this);
        }

        public CogToolBlockTerminalCollection Inputs { get; }
        public CogToolBlockTerminalCollection Outputs { get; }

        internal void OnChanged()
        {
            Changed?.Invoke(this, new CogChangedEventArgs());
        }

        public void Run()
        {
            Ran?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The stand-in runs no tools, so the record has no sub-records.</summary>
        public ICogRecord CreateLastRunRecord()
        {
            return new Record();
        }

        private class Record : ICogRecord
        {
            public IReadOnlyDictionary<string, ICogRecord> SubRecords { get; } = new Dictionary<string, ICogRecord>();
        }
    }

    public class CogToolBlockEditV2 : UserControl, ISupportInitialize
    {
        private CogToolBlock _subject;

        public event EventHandler SubjectChanged;

        public object ContextMenuCustomizer { get; set; }
        public bool ShowNodeToolTips { get; set; }
        public bool ShowToolTips { get; set; }
        public bool SuspendElectricRuns { get; set; }

        public CogToolBlock Subject
        {
            get { return _subject; }
            set
            {
                if (_subject == value)
                    return;
                _subject = value;
                SubjectChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
