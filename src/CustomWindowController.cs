/*
 * Controls CustomWindow and passes two services, set from outside through the setters, into the
 * window when the base class calls CreateWindow. Both setters have to run before that call, or the
 * window gets whatever the fields hold.
 */
namespace NewOfficeMod;

using Mafi;
using Mafi.Unity.InputControl;
using Mafi.Core.PropertiesDb;
using Mafi.Core.Population;

[GlobalDependency(RegistrationMode.AsSelf, false, false)]
public class CustomWindowController(ControllerContext controllerContext)
    : WindowController<CustomWindow>(controllerContext)
{
    private IPropertiesDb m_propertiesDb;
    private PopsHealthManager m_popsHealthManager;

    public void SetPropertiesDb(IPropertiesDb propertiesDb)
    {
        m_propertiesDb = propertiesDb;
    }

    public void SetPopsHealthManager(PopsHealthManager popsHealthManager)
    {
        m_popsHealthManager = popsHealthManager;
    }

    /// <summary>
    /// Each call builds a new window from the fields' current values.
    /// </summary>
    protected override CustomWindow CreateWindow()
    {
        return new CustomWindow(m_propertiesDb, m_popsHealthManager);
    }
}
