namespace NewOfficeMod
{
    using Mafi;
    using Mafi.Core;
    using Mafi.Core.PropertiesDb;

    /// <summary>
    /// UI Model для фокус-эффекта
    /// </summary>
    public class UIFocusEffect
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public float BaseBonus { get; set; }
        public string IconPath { get; set; }
        /// <summary>
        /// PropertyId ties the effect to a Percent property in the properties database; Id is the
        /// string key passed to the native level and bonus calls.
        /// </summary>
        public PropertyId<Percent> PropertyId { get; set; }
    }

    /// <summary>
    /// UI Model для эдикт-эффекта
    /// </summary>
    public class UIEdictEffect
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public float BaseBonus { get; set; }
        public string IconPath { get; set; }
        /// <summary>
        /// IsToggle marks edicts that switch on or off through ToggleEdict and IsEdictToggled, as
        /// opposed to edicts whose level is raised and lowered.
        /// </summary>
        public bool IsToggle { get; set; }
        public PropertyId<Percent> PropertyId { get; set; }

        /// <summary>
        /// Тип эдикта из C++ слоя
        /// </summary>
        public EdictType EdictType { get; set; }
    }
}
