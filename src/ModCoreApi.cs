/*
 * Declares entry points into the native NewOfficeModCore library, every one of them using the
 * Cdecl calling convention, and turns native text back into managed strings. Level, toggle and
 * bonus calls take an effect or edict id, passed as a null-terminated ANSI string. Catalog calls
 * take a zero-based index and return a count, a number, a flag or a pointer to null-terminated
 * text. Title calls return text pointers as well. The caller reads each of these pointers with
 * PtrToStringUtf8, so text goes in as ANSI and comes back as UTF-8.
 */
using System;
using System.Runtime.InteropServices;

namespace NewOfficeMod
{
    /// <summary>
    /// Interop API для взаимодействия с C++ модом NewOfficeModCore
    /// </summary>
    public static class ModCoreApi
    {
        #region Focus Effects

        /// <summary>
        /// Получить уровень фокуса для эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int GetFocusLevel([MarshalAs(UnmanagedType.LPStr)] string effectId);

        /// <summary>
        /// Увеличить уровень фокуса для эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void IncreaseFocusLevel([MarshalAs(UnmanagedType.LPStr)] string effectId);

        /// <summary>
        /// Уменьшить уровень фокуса для эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void DecreaseFocusLevel([MarshalAs(UnmanagedType.LPStr)] string effectId);

        /// <summary>
        /// Получить общий бонус от фокус-эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern float GetFocusTotalBonus([MarshalAs(UnmanagedType.LPStr)] string effectId);

        #endregion

        #region Edict Effects

        /// <summary>
        /// Получить уровень эдикта для эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int GetEdictLevel([MarshalAs(UnmanagedType.LPStr)] string edictId);

        /// <summary>
        /// Увеличить уровень эдикта для эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void IncreaseEdictLevel([MarshalAs(UnmanagedType.LPStr)] string edictId);

        /// <summary>
        /// Уменьшить уровень эдикта для эффекта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void DecreaseEdictLevel([MarshalAs(UnmanagedType.LPStr)] string edictId);

        /// <summary>
        /// Переключить эдикт на включено/выключено
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void ToggleEdict([MarshalAs(UnmanagedType.LPStr)] string edictId);

        /// <summary>
        /// Получить общий бонус от эдикта
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern float GetEdictTotalBonus([MarshalAs(UnmanagedType.LPStr)] string edictId);

        /// <summary>
        /// Проверить, включен ли эдикт (для toggle-типов)
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsEdictToggled([MarshalAs(UnmanagedType.LPStr)] string edictId);

        #endregion

        #region Focus Effects Storage Access

        /// <summary>
        /// Gives how many focus effects the native side reports. The index accessors below send
        /// their index across unchecked, because this class does no range test.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetFocusEffectsCount();

        /// <summary>
        /// Returns a raw pointer instead of a string, so that PtrToStringUtf8 can decode the text
        /// as UTF-8. The pointer is only read on this side and never freed.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetFocusEffectId(int index);

        /// <summary>
        /// Same pointer handling as the id accessor: decode it with PtrToStringUtf8.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetFocusEffectName(int index);

        /// <summary>
        /// The float comes straight from native code and is not converted here.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float GetFocusEffectBaseBonus(int index);

        /// <summary>
        /// Another text pointer, read the same way as the id and name.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetFocusEffectIconPath(int index);

        /// <summary>
        /// The returned int is a raw EdictType value, like the edict lists' EdictType accessors, so
        /// its numbering has to match the managed EdictType enum.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetFocusEffectEdictType(int index);

        #endregion

        #region Edict Effects Storage Access

        /// <summary>
        /// Population edicts have their own count and index accessors, laid out like the
        /// focus-effect set above, plus a toggle flag.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetPopulationEdictsCount();

        /// <summary>
        /// The id text is read through PtrToStringUtf8, like every other IntPtr result in this
        /// class.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetPopulationEdictId(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetPopulationEdictName(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float GetPopulationEdictBaseBonus(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetPopulationEdictIconPath(int index);

        /// <summary>
        /// Uses the same raw EdictType numbering as the focus-effect accessor, so it must match the
        /// managed enum.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetPopulationEdictEdictType(int index);

        /// <summary>
        /// I1 reads the result as a single byte, matching a one-byte native bool, instead of the
        /// four-byte value that bool marshaling expects by default.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsPopulationEdictToggle(int index);

        /// <summary>
        /// Industry edicts repeat the population accessors one for one, with a separate count and
        /// index range.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetIndustryEdictsCount();

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetIndustryEdictId(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetIndustryEdictName(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern float GetIndustryEdictBaseBonus(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetIndustryEdictIconPath(int index);

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetIndustryEdictEdictType(int index);

        /// <summary>
        /// One-byte bool marshaling, as for the population toggle flag.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsIndustryEdictToggle(int index);

        #endregion

        #region UI Titles

        /// <summary>
        /// Title calls take no arguments and return text pointers, which are decoded with
        /// PtrToStringUtf8 like the catalog names.
        /// </summary>
        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetModTitle();

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetOfficeTabName();

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetCaptainOfficeTabName();

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetPopulationEdictsTabName();

        [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetIndustryEdictsTabName();

        /// <summary>
        /// Конвертация IntPtr в строку UTF-8
        /// </summary>
        public static string PtrToStringUtf8(IntPtr ptr)
        {
            // A null pointer gives an empty string, so no read happens at address zero.
            if (ptr == IntPtr.Zero)
                return string.Empty;

            // Counts the bytes up to the zero terminator, without counting the terminator itself.
            // For the bytes 0x48 0x69 0x00, the loop ends with len at 2.
            int len = 0;
            while (Marshal.ReadByte(ptr, len) != 0)
                len++;

            // A terminator at the very first byte also gives an empty string, and no copy is made.
            if (len == 0)
                return string.Empty;

            // The buffer holds exactly len bytes, so the terminator is left out of the decoded
            // text.
            byte[] buffer = new byte[len];
            Marshal.Copy(ptr, buffer, 0, len);
            // Encoding.UTF8 replaces invalid byte sequences with the replacement character instead
            // of throwing.
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        #endregion
    }
}
