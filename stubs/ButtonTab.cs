// Stand-in for the maker's ButtonTab control (Alvovio.GIR.UIControl): a row of buttons, one a
// page, over the selected page.
namespace Alvovio.GIR.UIControl
{
    using System;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ButtonTabPage : Panel
    {
        private string title;

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                ButtonTab owner = this.Parent as ButtonTab;
                if (owner != null)
                {
                    owner.UpdateButtons();
                }
            }
        }
    }

    public class ButtonTab : Control
    {
        private const int ButtonRowHeight = 30;
        private readonly FlowLayoutPanel buttonRow = new FlowLayoutPanel { Dock = DockStyle.Top, Height = ButtonRowHeight, Padding = new Padding(2) };
        private ButtonTabPage selectedPage;

        public ButtonTab()
        {
            this.Pages = new PageCollection(this);
            this.Controls.Add(this.buttonRow);
        }

        public delegate void AfterSwitchPagesEventHandler(object sender, AfterSwitchPagesEventArgs e);

        public event AfterSwitchPagesEventHandler AfterSwitchPages;

        public PageCollection Pages { get; private set; }

        public ButtonTabPage SelectedPage
        {
            get
            {
                return this.selectedPage;
            }
            set
            {
                if (this.selectedPage == value)
                {
                    return;
                }
                this.selectedPage = value;
                this.UpdateButtons();
                if (value != null && this.AfterSwitchPages != null)
                {
                    this.AfterSwitchPages(this, new AfterSwitchPagesEventArgs(this.Pages.IndexOf(value)));
                }
            }
        }

        public int SelectedIndex
        {
            get { return this.Pages.IndexOf(this.selectedPage); }
        }

        public void Add(int index, ButtonTabPage page)
        {
            this.Pages.Insert(index, page);
        }

        public void Remove(ButtonTabPage page)
        {
            this.Pages.Remove(page);
        }

        /// <summary>Until something is chosen, the first page is shown once the control exists.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.selectedPage == null && this.Pages.Count > 0)
            {
                this.SelectedPage = this.Pages[0];
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Rectangle area = new Rectangle(0, ButtonRowHeight, this.Width, Math.Max(0, this.Height - ButtonRowHeight));
            foreach (ButtonTabPage page in this.Pages)
            {
                page.Bounds = area;
            }
        }

        internal void UpdateButtons()
        {
            this.buttonRow.Controls.Clear();
            foreach (ButtonTabPage page in this.Pages)
            {
                ButtonTabPage target = page;
                Button button = new Button { Text = page.Title, AutoSize = true, FlatStyle = FlatStyle.Flat };
                button.Font = new Font(button.Font, page == this.selectedPage ? FontStyle.Bold : FontStyle.Regular);
                button.Click += (sender, e) => this.SelectedPage = target;
                this.buttonRow.Controls.Add(button);
                page.Visible = page == this.selectedPage;
            }
        }

        private void OnPagesChanged(ButtonTabPage removed)
        {
            if (removed != null)
            {
                removed.Visible = false;
            }
            if (removed != null && removed == this.selectedPage)
            {
                this.selectedPage = null;
                if (this.Pages.Count > 0)
                {
                    this.SelectedPage = this.Pages[0];
                }
            }
            this.UpdateButtons();
            this.PerformLayout();
        }

        public class AfterSwitchPagesEventArgs : EventArgs
        {
            public AfterSwitchPagesEventArgs(int newIndex)
            {
                this.NewIndex = newIndex;
            }

            public int NewIndex { get; private set; }
        }

        /// <summary>The pages in button order; changing it updates the buttons.</summary>
        public class PageCollection : Collection<ButtonTabPage>
        {
            private readonly ButtonTab owner;

            internal PageCollection(ButtonTab owner)
            {
                this.owner = owner;
            }

            public void AddRange(ButtonTabPage[] pages)
            {
                foreach (ButtonTabPage page in pages)
                {
                    this.Add(page);
                }
            }

            protected override void InsertItem(int index, ButtonTabPage item)
            {
                base.InsertItem(index, item);
                if (item.Parent != this.owner)
                {
                    this.owner.Controls.Add(item);
                }
                this.owner.OnPagesChanged(null);
            }

            protected override void RemoveItem(int index)
            {
                ButtonTabPage page = this[index];
                base.RemoveItem(index);
                this.owner.OnPagesChanged(page);
            }
        }
    }
}
