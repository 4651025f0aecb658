// Stand-in for UnityEngine's LayerMask over a fixed layer table (plain .NET, no engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The engine's built-in layers plus the named layers the game sets (Character.cs, SkillEntity.cs).
        static readonly Dictionary<int, string> names_ = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
            { 8, "Character" }, { 9, "ActionSkill" },
        };

        int mask_;

        public int value { get => mask_; set => mask_ = value; }

        public static implicit operator int(LayerMask mask) => mask.mask_;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask_ = intVal };

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in names_)
            {
                if (pair.Value == layerName) return pair.Key;
            }
            return -1;
        }

    }
}
