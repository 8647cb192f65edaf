// Stand-in of the game API (namespaces Mafi.Unity.*): the input manager, window controllers and the
// toolbar, as far as the mod calls them.
using System.Collections.Generic;
using Mafi.Localization;
using Mafi.Unity.InputControl;
using Mafi.Unity.UiStatic.Toolbar;
using Mafi.Unity.UiToolkit.Library;

namespace Mafi.Unity
{
    public interface IUnityInputMgr
    {
        void ActivateNewController(IUnityInputController controller);
    }

    public sealed class UnityInputMgr : IUnityInputMgr
    {
        public IUnityInputController? ActiveController { get; private set; }

        public void ActivateNewController(IUnityInputController controller)
        {
            ActiveController = controller;
            controller.Activate();
        }
    }
}

namespace Mafi.Unity.InputControl
{
    public sealed class ControllerContext;

    public interface IUnityInputController
    {
        Window? Window { get; }
        void Activate();
    }

    /// <summary>Builds its window on the first activation and keeps it.</summary>
    public abstract class WindowController<T>(ControllerContext context) : IUnityInputController where T : Window
    {
        private T? m_window;

        public Window? Window => m_window;
        public bool IsActive { get; private set; }

        public void Activate()
        {
            m_window ??= CreateWindow();
            IsActive = true;
        }

        protected abstract T CreateWindow();
    }
}

namespace Mafi.Unity.UiStatic.Toolbar
{
    public interface IToolbarItemController : IUnityInputController;
}

namespace Mafi.Unity.Ui.Hud
{
    public sealed class ToolbarHud(IUnityInputMgr inputMgr)
    {
        public List<(LocStrFormatted Label, IToolbarItemController Controller, string IconPath)> Buttons { get; } = new();

        public void AddToolButton(LocStrFormatted label, IToolbarItemController controller, string iconPath) =>
            Buttons.Add((label, controller, iconPath));

        public void Click(int index) => inputMgr.ActivateNewController(Buttons[index].Controller);
    }
}
