using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ServiceApplication.Core.Plugins
{
    /// <summary>
    /// Вкладка библиотеки: под панелью навигации показывает элемент управления библиотеки и
    /// ведёт стек элементов, открытых через ShowNextControl.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class LibraryControl : TabPage
    {
        private readonly ILibraryControl mLibrary;
        private readonly NavigationBar mNavigationBar;
        private readonly Panel mWorkspace;
        // Стек показанных элементов; последний - текущий.
        private readonly List<Control> mStack = new List<Control>();

        public event EventHandler RemoveMe;

        public LibraryControl(IHostWindow host, IPluginInfo info)
            : this(host, CreateLibrary(host, info))
        {
        }

        public LibraryControl(IHostWindow host, ILibraryControl lib)
        {
            mLibrary = lib;
            mWorkspace = new Panel();
            mWorkspace.Dock = DockStyle.Fill;
            mNavigationBar = new NavigationBar();
            mNavigationBar.Dock = DockStyle.Top;
            mNavigationBar.RollBackClick += NavigationBar_RollBackClick;
            // Docking runs from the last added control, so the navigation bar takes the top strip
            // and the workspace fills the rest.
            Controls.Add(mWorkspace);
            Controls.Add(mNavigationBar);

            if (lib == null)
            {
                // Библиотека не создана: лицензия её не разрешает.
                Text = "Нет лицензии";
                Push(new Label { Text = Text, Dock = DockStyle.Fill });
                return;
            }
            Text = lib.InstanceName;
            lib.InstanceNameChanged += Library_InstanceNameChanged;
            // Only LibraryControlBase raises the next and previous control events; any other
            // library keeps a single-element stack.
            var libBase = lib as LibraryControlBase;
            if (libBase != null)
            {
                libBase.OnShowNextControl += Library_OnShowNextControl;
                libBase.OnShowPrevControl += Library_OnShowPrevControl;
            }
            Control root = lib.LibControl;
            // An empty caption on the library's own root control is replaced with the instance
            // name.
            if (String.IsNullOrEmpty(root.Text))
            {
                root.Text = lib.InstanceName;
            }
            Push(root);
        }

        /// <summary>
        /// Библиотека вкладки (null, если лицензия её не разрешила).
        /// </summary>
        public LibraryControlBase LibraryInstanse
        {
            get { return mLibrary as LibraryControlBase; }
        }

        private static ILibraryControl CreateLibrary(IHostWindow host, IPluginInfo info)
        {
            // Через GetLibrary проходит проверка лицензии; контейнер даёт библиотеке имя.
            ILibraryControl lib = host.GetLibrary(info);
            ObjectsContainer.Instance.Add(lib);
            return lib;
        }

        private void Push(Control control)
        {
            // Only the current control stays in the workspace; the previous one is revoked and
            // removed but kept in the stack for the way back.
            if (mStack.Count > 0)
            {
                Control previous = mStack[mStack.Count - 1];
                RevokeControl(previous);
                mWorkspace.Controls.Remove(previous);
            }
            mStack.Add(control);
            Show(control);
        }

        private void Show(Control control)
        {
            control.Dock = DockStyle.Fill;
            mWorkspace.Controls.Add(control);
            // The path lists the controls below the current one, nearest first: for a stack A, B,
            // C with C shown, the path is B, A.
            mNavigationBar.UpdatePath(Enumerable.Reverse(mStack.GetRange(0, mStack.Count - 1)), control);
            var part = control as ILibraryInterfacePart;
            if (part != null)
            {
                part.InitializeData();
            }
        }

        private static void RevokeControl(Control control)
        {
            var part = control as ILibraryInterfacePart;
            if (part != null)
            {
                part.RevokeControlFromInterface();
            }
        }

        // Возврат к элементу стека с индексом index; элементы выше него закрываются.
        private void PopTo(int index)
        {
            // Negative indexes and the current top are ignored, so going back from a
            // single-element stack (index -1) does nothing.
            if (index < 0 || index >= mStack.Count - 1)
            {
                return;
            }
            for (int i = mStack.Count - 1; i > index; i--)
            {
                Control control = mStack[i];
                RevokeControl(control);
                mWorkspace.Controls.Remove(control);
                mStack.RemoveAt(i);
            }
            Control current = mStack[index];
            var part = current as ILibraryInterfacePart;
            if (part != null)
            {
                // Снятые элементы освобождает создавшая их библиотека.
                part.PrepareControlBackFromStack();
            }
            Show(current);
        }

        private void Library_OnShowNextControl(object sender, ShowNextControlEventArgs e)
        {
            Push(e.Control);
        }

        private void Library_OnShowPrevControl(object sender, EventArgs e)
        {
            // Returns to the element just below the current one.
            PopTo(mStack.Count - 2);
        }

        private void Library_InstanceNameChanged(object sender, StringChangedEventArgs e)
        {
            Text = e.NewValue;
        }

        private void NavigationBar_RollBackClick(object sender, EventArgs e)
        {
            // A tag of -1 closes the whole tab; any other tag is a stack index.
            int tag = Convert.ToInt32(((Control)sender).Tag);
            // Ссылка освобождается при перестроении панели: действие выполняется после её щелчка.
            BeginInvoke((MethodInvoker)delegate
            {
                if (tag == -1)
                {
                    if (RemoveMe != null) RemoveMe(this, EventArgs.Empty);
                }
                else
                {
                    // Метки ссылок считаются в порядке показа, от корня стека.
                    PopTo(tag);
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Элементы стека, как и корневой, освобождает создавшая их библиотека.
                for (int i = mStack.Count - 1; i >= 0; i--)
                {
                    RevokeControl(mStack[i]);
                    mWorkspace.Controls.Remove(mStack[i]);
                }
                mStack.Clear();
                // mLibrary is null when the licence refused the library.
                if (mLibrary != null)
                {
                    mLibrary.InstanceNameChanged -= Library_InstanceNameChanged;
                }
            }
            base.Dispose(disposing);
        }
    }
}
