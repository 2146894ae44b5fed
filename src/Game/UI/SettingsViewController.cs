/*
 * A component with no behaviour of its own, only a static Action that callers may assign and
 * invoke.
 */
using System;
using UnityEngine;

namespace Game.UI
{
    public class SettingsViewController : MonoBehaviour
    {
        public static Action UpdateMusicSectionSettingStateAction;
    }
}
