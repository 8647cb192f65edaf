/*
 * Creates the window controller through the dependency resolver, gives it the properties database
 * and population health manager, and opens the window by handing the controller to the input
 * manager. The constructor injects both services into the controller before any ShowWindow call.
 * The controller needs them to build its window.
 */
using Mafi;
using Mafi.Core;
using Mafi.Core.PropertiesDb;
using Mafi.Core.Population;
using Mafi.Unity;
using Mafi.Unity.UiToolkit.Library;

namespace NewOfficeMod
{

    public class CustomUIManager
    {
        private readonly IUnityInputMgr m_inputMgr;
        private readonly IPropertiesDb m_propertiesDb;
        private readonly PopsHealthManager m_popsHealthManager;
        private CustomWindowController? m_windowController;

        public CustomUIManager(DependencyResolver resolver)
        {
            m_inputMgr = resolver.Resolve<IUnityInputMgr>();
            m_propertiesDb = resolver.Resolve<IPropertiesDb>();
            m_popsHealthManager = resolver.Resolve<PopsHealthManager>();
            // Instantiate builds the controller with its own constructor dependencies resolved.
            // The two setters then add the services that the window constructor needs.
            m_windowController = resolver.Instantiate<CustomWindowController>();
            m_windowController.SetPropertiesDb(m_propertiesDb);
            m_windowController.SetPopsHealthManager(m_popsHealthManager);
        }

        public void ShowWindow()
        {
            if (m_windowController == null)
            {
                Log.Error("m_windowController is null");
                return;
            }

            // When the controller is already active, the call only logs and returns, so it is
            // never activated a second time.
            if (m_windowController.IsActive)
            {
                Log.Info("Window already active");
                return;
            }

            // Активируем контроллер
            m_inputMgr.ActivateNewController(m_windowController);
        }
    }
}
