/*
 * Holds the game's master data in static fields and loads it from protocol buffer files found
 * through FileSystem. LoadAll fills each table in a fixed order. For each table, LoadPbFiles picks
 * the files by the type name at the end of the file name and parses them into a list. The load
 * method then wraps that list in a read-only view and builds an Id index that the Find methods
 * read. Three tables must hold exactly one row and become single objects, and UnloadAll nulls the
 * tables again. Helpers built on the tables resolve message text by tag, language and variant, and
 * convert between two direction enums.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.Profiling;
using Zenject;

namespace Game {
    /// <summary>
    /// Every member is static, so the tables are shared by the whole process with no instance
    /// state. Callers must run LoadAll before reading any table or calling a Find method.
    /// </summary>
    public class G
    { 
        /// <summary>
        /// These three start as default-constructed instances, so reads before LoadAll get an
        /// object rather than null. The load methods below replace them with the parsed row, and
        /// the unload methods set them to null.
        /// </summary>
        public static BasicRule.Knockback Knockback { get; private set; } = new();
        public static BasicRule.Player Player { get; private set; } = new();
        public static BasicRule.World World { get; private set; } = new();

        /// <summary>
        /// Requires exactly one parsed Knockback row. Zero rows (no matching file, or a file with
        /// no rows) or two or more rows throw, and LoadAll then stops before Player, World and
        /// afterLoaded run.
        /// </summary>
        private static void loadKnockback() {
            var list = LoadPbFiles(BasicRule.Knockback.CreateInstance, "Knockback");
            if (list.Count == 1) {
                Knockback = list[0];
            } else {
                throw new IndexOutOfRangeException("BasicRule_Knockback.pb はロードされていません");
            }
        }
        /// <summary>
        /// After this the Knockback property is null, not the default instance it started as.
        /// </summary>
        private static void unloadKnockback() {
            Knockback = null;
        }

        /// <summary>
        /// Same single-row rule as loadKnockback, for files whose names end in _Player.pb.
        /// </summary>
        private static void loadPlayer() {
            var list = LoadPbFiles(BasicRule.Player.CreateInstance, "Player");
            if (list.Count == 1) {
                Player = list[0];
            } else {
                throw new IndexOutOfRangeException("BasicRule_Player.pb はロードされていません");
            }
        }
        private static void unloadPlayer() {
            Player = null;
        }

        /// <summary>
        /// Same single-row rule as loadKnockback, for files whose names end in _World.pb; it is the
        /// last single-row table before loadOther.
        /// </summary>
        private static void loadWorld() {
            var list = LoadPbFiles(BasicRule.World.CreateInstance, "World");
            if (list.Count == 1) {
                World = list[0];
            } else {
                throw new IndexOutOfRangeException("BasicRule_World.pb はロードされていません");
            }
        }
        private static void unloadWorld() {
            World = null;
        }

        /// <summary>
        /// This is the public, mutable list that LoadPbFiles returned. The read-only view wraps
        /// this same list, so edits to it show through DebugMenuInfos; assigning a new list here
        /// leaves the view on the old one.
        /// </summary>
        public static List<Master.DebugMenuInfo> DebugMenuInfos_ = new();
        private static ReadOnlyCollection<Master.DebugMenuInfo>? readOnlyDebugMenuInfos_ = null;
        /// <summary>
        /// Null until loadDebugMenuInfo runs and again after unloadDebugMenuInfo, even though
        /// DebugMenuInfos_ starts as an empty list. No Id index is kept for this table.
        /// </summary>
        public static ReadOnlyCollection<Master.DebugMenuInfo> DebugMenuInfos { get { return readOnlyDebugMenuInfos_; } }

        private static void loadDebugMenuInfo() {
            DebugMenuInfos_ = LoadPbFiles(Master.DebugMenuInfo.CreateInstance, "DebugMenuInfo");
            readOnlyDebugMenuInfos_ = DebugMenuInfos_.AsReadOnly();
        }
        private static void unloadDebugMenuInfo() {
            DebugMenuInfos_ = null;
            readOnlyDebugMenuInfos_ = null;
        }

        /// <summary>
        /// Several rows may share one Id, so the index maps each Id to a list of its rows in file
        /// order.
        /// </summary>
        public static List<Master.I18nMessage> I18nMessages_ = new();
        private static Dictionary<string, List<Master.I18nMessage>> I18nMessageById_ = new();
        private static ReadOnlyCollection<Master.I18nMessage>? readOnlyI18nMessages_ = null;
        public static ReadOnlyCollection<Master.I18nMessage> I18nMessages { get { return readOnlyI18nMessages_; } }
        /// <summary>
        /// Returns the stored list itself, so changing the result changes the index. A missing Id
        /// throws by default; with errorIfNotFound false it returns a new empty list, never null.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.I18nMessage> FindI18nMessageById(string key_, bool errorIfNotFound = true) {
            List<Master.I18nMessage> _value;
            if (I18nMessageById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("I18nMessage が見つかりません。 " + "Id = " + key_); }
                return new List<Master.I18nMessage>();
            }
        }

        private static void loadI18nMessage() {
            I18nMessages_ = LoadPbFiles(Master.I18nMessage.CreateInstance, "I18nMessage");
            readOnlyI18nMessages_ = I18nMessages_.AsReadOnly();
            // A fresh dictionary is made on each load. Example: rows with Ids a, b, a give a →
            // [first a, second a] and b → [b].
            I18nMessageById_ = new Dictionary<string, List<Master.I18nMessage>>();
            // Iterates the read-only view set just above, which wraps the list returned by
            // LoadPbFiles.
            for (var i = 0; i < I18nMessages.Count; i++) {
                var item_ = I18nMessages[i];
                List<Master.I18nMessage> v;
                if (!I18nMessageById_.TryGetValue(item_.Id, out v)) {
                    v = new List<Master.I18nMessage>();
                    I18nMessageById_.Add(item_.Id, v);
                }
                v.Add(item_);
            }
        }
        private static void unloadI18nMessage() {
            I18nMessages_ = null;
            readOnlyI18nMessages_ = null;
        }

        /// <summary>
        /// Figure Ids are ints and unique, so the index holds one row per Id rather than a list.
        /// </summary>
        public static List<Master.FigureTemplate> Figures_ = new();
        private static Dictionary<int, Master.FigureTemplate> FigureById_ = new();
        private static ReadOnlyCollection<Master.FigureTemplate>? readOnlyFigures_ = null;
        public static ReadOnlyCollection<Master.FigureTemplate> Figures { get { return readOnlyFigures_; } }
        /// <summary>
        /// Returns the single row for the Id. An unknown Id throws unless errorIfNotFound is false,
        /// in which case the result is null.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.FigureTemplate FindFigureById(int key_, bool errorIfNotFound = true) {
            Master.FigureTemplate _value;
            if (FigureById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("Figure が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadFigure() {
            // The file type name is FigureTemplate, so files must end in _FigureTemplate.pb, not
            // _Figure.pb.
            Figures_ = LoadPbFiles(Master.FigureTemplate.CreateInstance, "FigureTemplate");
            readOnlyFigures_ = Figures_.AsReadOnly();
            FigureById_ = new Dictionary<int, Master.FigureTemplate>();
            for (var i = 0; i < Figures.Count; ++i) {
                var item_ = Figures[i];
                // A duplicate Id is logged first; then Dictionary.Add below throws
                // ArgumentException. The load therefore stops at the second row with that Id, and
                // the rows after it are not indexed.
                if (FigureById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=FigureTemplate, ID=" + item_.Id);
                }
                FigureById_.Add(item_.Id, item_);
            }
        }
        private static void unloadFigure() {
            Figures_ = null;
            readOnlyFigures_ = null;
        }

        /// <summary>
        /// Like I18nMessage, rows are grouped by a string Id. FindFigureKnockbackInfoByIdAndStatus
        /// then picks one row from the group by its KnockbackStatus.
        /// </summary>
        public static List<Master.FigureKnockbackInfo> FigureKnockbackInfos_ = new();
        private static Dictionary<string, List<Master.FigureKnockbackInfo>> FigureKnockbackInfoById_ = new();
        private static ReadOnlyCollection<Master.FigureKnockbackInfo>? readOnlyFigureKnockbackInfos_ = null;
        public static ReadOnlyCollection<Master.FigureKnockbackInfo> FigureKnockbackInfos { get { return readOnlyFigureKnockbackInfos_; } }
        /// <summary>
        /// Returns the stored group for the Id. An unknown Id throws by default; with
        /// errorIfNotFound false it returns a fresh empty list that is not added to the index.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.FigureKnockbackInfo> FindFigureKnockbackInfoById(string key_, bool errorIfNotFound = true) {
            List<Master.FigureKnockbackInfo> _value;
            if (FigureKnockbackInfoById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("FigureKnockbackInfo が見つかりません。 " + "Id = " + key_); }
                return new List<Master.FigureKnockbackInfo>();
            }
        }
        /// <summary>
        /// Only checks the index. Unlike the Find method, it never throws and builds no empty list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static bool ExistsFigureKnockbackInfoById(string key_) {
            return FigureKnockbackInfoById_.ContainsKey(key_);
        }
        
        private static void loadFigureKnockbackInfo() {
            FigureKnockbackInfos_ = LoadPbFiles(Master.FigureKnockbackInfo.CreateInstance, "FigureKnockbackInfo");
            readOnlyFigureKnockbackInfos_ = FigureKnockbackInfos_.AsReadOnly();
            FigureKnockbackInfoById_ = new Dictionary<string, List<Master.FigureKnockbackInfo>>();
            for (var i = 0; i < FigureKnockbackInfos.Count; i++) {
                var item_ = FigureKnockbackInfos[i];
                List<Master.FigureKnockbackInfo> v;
                // The first row with a new Id creates its group; every later row with that Id is
                // appended to the same list.
                if (!FigureKnockbackInfoById_.TryGetValue(item_.Id, out v)) {
                    v = new List<Master.FigureKnockbackInfo>();
                    FigureKnockbackInfoById_.Add(item_.Id, v);
                }
                v.Add(item_);
            }
        }
        private static void unloadFigureKnockbackInfo() {
            FigureKnockbackInfos_ = null;
            readOnlyFigureKnockbackInfos_ = null;
        }

        /// <summary>
        /// Body-parts rows are grouped by string Id in file order, the same way as
        /// FigureKnockbackInfo.
        /// </summary>
        public static List<Master.FigureBodyPartsInfo> FigureBodyPartsInfos_ = new();
        private static Dictionary<string, List<Master.FigureBodyPartsInfo>> FigureBodyPartsInfoById_ = new();
        private static ReadOnlyCollection<Master.FigureBodyPartsInfo>? readOnlyFigureBodyPartsInfos_ = null;
        public static ReadOnlyCollection<Master.FigureBodyPartsInfo> FigureBodyPartsInfos { get { return readOnlyFigureBodyPartsInfos_; } }
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.FigureBodyPartsInfo> FindFigureBodyPartsInfoById(string key_, bool errorIfNotFound = true) {
            List<Master.FigureBodyPartsInfo> _value;
            if (FigureBodyPartsInfoById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("FigureBodyPartsInfo が見つかりません。 " + "Id = " + key_); }
                return new List<Master.FigureBodyPartsInfo>();
            }
        }
        /// <summary>
        /// Lets callers test for an Id without the exception FindFigureBodyPartsInfoById throws by
        /// default.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static bool ExistsFigureBodyPartsInfoById(string key_) {
            return FigureBodyPartsInfoById_.ContainsKey(key_);
        }
        
        private static void loadFigureBodyPartsInfo() {
            FigureBodyPartsInfos_ = LoadPbFiles(Master.FigureBodyPartsInfo.CreateInstance, "FigureBodyPartsInfo");
            readOnlyFigureBodyPartsInfos_ = FigureBodyPartsInfos_.AsReadOnly();
            FigureBodyPartsInfoById_ = new Dictionary<string, List<Master.FigureBodyPartsInfo>>();
            for (var i = 0; i < FigureBodyPartsInfos.Count; i++) {
                var item_ = FigureBodyPartsInfos[i];
                List<Master.FigureBodyPartsInfo> v;
                if (!FigureBodyPartsInfoById_.TryGetValue(item_.Id, out v)) {
                    v = new List<Master.FigureBodyPartsInfo>();
                    FigureBodyPartsInfoById_.Add(item_.Id, v);
                }
                v.Add(item_);
            }
        }
        private static void unloadFigureBodyPartsInfo() {
            FigureBodyPartsInfos_ = null;
            readOnlyFigureBodyPartsInfos_ = null;
        }

        /// <summary>
        /// Avatar Ids are ints and must be unique; the index holds one row per Id.
        /// </summary>
        public static List<Master.Avatar> Avatars_ = new();
        private static Dictionary<int, Master.Avatar> AvatarById_ = new();
        private static ReadOnlyCollection<Master.Avatar>? readOnlyAvatars_ = null;
        public static ReadOnlyCollection<Master.Avatar> Avatars { get { return readOnlyAvatars_; } }
        /// <summary>
        /// Returns the single Avatar for the Id. An unknown Id throws unless errorIfNotFound is
        /// false, in which case the result is null.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.Avatar FindAvatarById(int key_, bool errorIfNotFound = true) {
            Master.Avatar _value;
            if (AvatarById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("Avatar が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadAvatar() {
            Avatars_ = LoadPbFiles(Master.Avatar.CreateInstance, "Avatar");
            readOnlyAvatars_ = Avatars_.AsReadOnly();
            AvatarById_ = new Dictionary<int, Master.Avatar>();
            for (var i = 0; i < Avatars.Count; ++i) {
                var item_ = Avatars[i];
                // As with figures, a repeated Id is logged and the Add below then throws, ending
                // the load.
                if (AvatarById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=Avatar, ID=" + item_.Id);
                }
                AvatarById_.Add(item_.Id, item_);
            }
        }
        private static void unloadAvatar() {
            Avatars_ = null;
            readOnlyAvatars_ = null;
        }

        /// <summary>
        /// Action skills are keyed by string Id and must be unique; files end in
        /// _ActionSkillTemplate.pb.
        /// </summary>
        public static List<Master.ActionSkillTemplate> ActionSkills_ = new();
        private static Dictionary<string, Master.ActionSkillTemplate> ActionSkillById_ = new();
        private static ReadOnlyCollection<Master.ActionSkillTemplate>? readOnlyActionSkills_ = null;
        public static ReadOnlyCollection<Master.ActionSkillTemplate> ActionSkills { get { return readOnlyActionSkills_; } }
        /// <summary>
        /// Returns the single skill for the Id, or null for an unknown Id when errorIfNotFound is
        /// false.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.ActionSkillTemplate FindActionSkillById(string key_, bool errorIfNotFound = true) {
            Master.ActionSkillTemplate _value;
            if (ActionSkillById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("ActionSkill が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadActionSkill() {
            ActionSkills_ = LoadPbFiles(Master.ActionSkillTemplate.CreateInstance, "ActionSkillTemplate");
            readOnlyActionSkills_ = ActionSkills_.AsReadOnly();
            ActionSkillById_ = new Dictionary<string, Master.ActionSkillTemplate>();
            for (var i = 0; i < ActionSkills.Count; ++i) {
                var item_ = ActionSkills[i];
                // A duplicate string Id is logged, and then Add throws as for the other unique
                // tables.
                if (ActionSkillById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=ActionSkillTemplate, ID=" + item_.Id);
                }
                ActionSkillById_.Add(item_.Id, item_);
            }
        }
        private static void unloadActionSkill() {
            ActionSkills_ = null;
            readOnlyActionSkills_ = null;
        }

        /// <summary>
        /// Action styles share string Ids across rows. FindActionStyleByIdAndActionType narrows a
        /// group to one ActionType.
        /// </summary>
        public static List<Master.ActionStyle> ActionStyles_ = new();
        private static Dictionary<string, List<Master.ActionStyle>> ActionStyleById_ = new();
        private static ReadOnlyCollection<Master.ActionStyle>? readOnlyActionStyles_ = null;
        public static ReadOnlyCollection<Master.ActionStyle> ActionStyles { get { return readOnlyActionStyles_; } }
        /// <summary>
        /// Returns the stored group itself, so callers that edit it change what later lookups see.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.ActionStyle> FindActionStyleById(string key_, bool errorIfNotFound = true) {
            List<Master.ActionStyle> _value;
            if (ActionStyleById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("ActionStyle が見つかりません。 " + "Id = " + key_); }
                return new List<Master.ActionStyle>();
            }
        }

        private static void loadActionStyle() {
            ActionStyles_ = LoadPbFiles(Master.ActionStyle.CreateInstance, "ActionStyle");
            readOnlyActionStyles_ = ActionStyles_.AsReadOnly();
            ActionStyleById_ = new Dictionary<string, List<Master.ActionStyle>>();
            for (var i = 0; i < ActionStyles.Count; i++) {
                var item_ = ActionStyles[i];
                List<Master.ActionStyle> v;
                if (!ActionStyleById_.TryGetValue(item_.Id, out v)) {
                    v = new List<Master.ActionStyle>();
                    ActionStyleById_.Add(item_.Id, v);
                }
                v.Add(item_);
            }
        }
        private static void unloadActionStyle() {
            ActionStyles_ = null;
            readOnlyActionStyles_ = null;
        }

        /// <summary>
        /// The rows are InputAction, loaded from files ending in _InputAction.pb. Several rows may
        /// share an Id, and GetAllActionMaps lists each such Id once.
        /// </summary>
        public static List<Master.InputAction> InputSystemExtensions_ = new();
        private static Dictionary<string, List<Master.InputAction>> InputSystemExtensionById_ = new();
        private static ReadOnlyCollection<Master.InputAction>? readOnlyInputSystemExtensions_ = null;
        public static ReadOnlyCollection<Master.InputAction> InputSystemExtensions { get { return readOnlyInputSystemExtensions_; } }
        /// <summary>
        /// An unknown Id throws by default; with errorIfNotFound false it returns a fresh empty
        /// list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.InputAction> FindInputSystemExtensionById(string key_, bool errorIfNotFound = true) {
            List<Master.InputAction> _value;
            if (InputSystemExtensionById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("InputSystemExtension が見つかりません。 " + "Id = " + key_); }
                return new List<Master.InputAction>();
            }
        }

        private static void loadInputSystemExtension() {
            InputSystemExtensions_ = LoadPbFiles(Master.InputAction.CreateInstance, "InputAction");
            readOnlyInputSystemExtensions_ = InputSystemExtensions_.AsReadOnly();
            InputSystemExtensionById_ = new Dictionary<string, List<Master.InputAction>>();
            for (var i = 0; i < InputSystemExtensions.Count; i++) {
                var item_ = InputSystemExtensions[i];
                List<Master.InputAction> v;
                if (!InputSystemExtensionById_.TryGetValue(item_.Id, out v)) {
                    v = new List<Master.InputAction>();
                    InputSystemExtensionById_.Add(item_.Id, v);
                }
                v.Add(item_);
            }
        }
        private static void unloadInputSystemExtension() {
            InputSystemExtensions_ = null;
            readOnlyInputSystemExtensions_ = null;
        }

        /// <summary>
        /// Equipment is keyed by a unique int Id, loaded from files ending in
        /// _EquipmentTemplate.pb.
        /// </summary>
        public static List<Master.EquipmentTemplate> Equipment_ = new();
        private static Dictionary<int, Master.EquipmentTemplate> EquipmentById_ = new();
        private static ReadOnlyCollection<Master.EquipmentTemplate>? readOnlyEquipment_ = null;
        public static ReadOnlyCollection<Master.EquipmentTemplate> Equipment { get { return readOnlyEquipment_; } }
        /// <summary>
        /// Returns one template, or null for an unknown Id when errorIfNotFound is false.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.EquipmentTemplate FindEquipmentById(int key_, bool errorIfNotFound = true) {
            Master.EquipmentTemplate _value;
            if (EquipmentById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("Equipment が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadEquipment() {
            Equipment_ = LoadPbFiles(Master.EquipmentTemplate.CreateInstance, "EquipmentTemplate");
            readOnlyEquipment_ = Equipment_.AsReadOnly();
            EquipmentById_ = new Dictionary<int, Master.EquipmentTemplate>();
            for (var i = 0; i < Equipment.Count; ++i) {
                var item_ = Equipment[i];
                if (EquipmentById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=EquipmentTemplate, ID=" + item_.Id);
                }
                EquipmentById_.Add(item_.Id, item_);
            }
        }
        private static void unloadEquipment() {
            Equipment_ = null;
            readOnlyEquipment_ = null;
        }

        /// <summary>
        /// Map templates are keyed by a unique int Id.
        /// </summary>
        public static List<Master.MapTemplate> MapTemplates_ = new();
        private static Dictionary<int, Master.MapTemplate> MapTemplateById_ = new();
        private static ReadOnlyCollection<Master.MapTemplate>? readOnlyMapTemplates_ = null;
        public static ReadOnlyCollection<Master.MapTemplate> MapTemplates { get { return readOnlyMapTemplates_; } }
        /// <summary>
        /// Returns one template, or null for an unknown Id when errorIfNotFound is false.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.MapTemplate FindMapTemplateById(int key_, bool errorIfNotFound = true) {
            Master.MapTemplate _value;
            if (MapTemplateById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("MapTemplate が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadMapTemplate() {
            MapTemplates_ = LoadPbFiles(Master.MapTemplate.CreateInstance, "MapTemplate");
            readOnlyMapTemplates_ = MapTemplates_.AsReadOnly();
            MapTemplateById_ = new Dictionary<int, Master.MapTemplate>();
            for (var i = 0; i < MapTemplates.Count; ++i) {
                var item_ = MapTemplates[i];
                if (MapTemplateById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=MapTemplate, ID=" + item_.Id);
                }
                MapTemplateById_.Add(item_.Id, item_);
            }
        }
        private static void unloadMapTemplate() {
            MapTemplates_ = null;
            readOnlyMapTemplates_ = null;
        }

        /// <summary>
        /// Floor sections are keyed by a unique int Id, with the same duplicate handling as the
        /// other unique tables.
        /// </summary>
        public static List<Master.MapFloorSection> MapFloorSections_ = new();
        private static Dictionary<int, Master.MapFloorSection> MapFloorSectionById_ = new();
        private static ReadOnlyCollection<Master.MapFloorSection>? readOnlyMapFloorSections_ = null;
        public static ReadOnlyCollection<Master.MapFloorSection> MapFloorSections { get { return readOnlyMapFloorSections_; } }
        /// <summary>
        /// Returns one section, or null for an unknown Id when errorIfNotFound is false.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.MapFloorSection FindMapFloorSectionById(int key_, bool errorIfNotFound = true) {
            Master.MapFloorSection _value;
            if (MapFloorSectionById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("MapFloorSection が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadMapFloorSection() {
            MapFloorSections_ = LoadPbFiles(Master.MapFloorSection.CreateInstance, "MapFloorSection");
            readOnlyMapFloorSections_ = MapFloorSections_.AsReadOnly();
            MapFloorSectionById_ = new Dictionary<int, Master.MapFloorSection>();
            for (var i = 0; i < MapFloorSections.Count; ++i) {
                var item_ = MapFloorSections[i];
                if (MapFloorSectionById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=MapFloorSection, ID=" + item_.Id);
                }
                MapFloorSectionById_.Add(item_.Id, item_);
            }
        }
        private static void unloadMapFloorSection() {
            MapFloorSections_ = null;
            readOnlyMapFloorSections_ = null;
        }

        /// <summary>
        /// Lot-table rows are grouped by int Id, so one Id can hold several entries in file order.
        /// </summary>
        public static List<Master.MapMarkerLotTable> MapMarkerLotTables_ = new();
        private static Dictionary<int, List<Master.MapMarkerLotTable>> MapMarkerLotTableById_ = new();
        private static ReadOnlyCollection<Master.MapMarkerLotTable>? readOnlyMapMarkerLotTables_ = null;
        public static ReadOnlyCollection<Master.MapMarkerLotTable> MapMarkerLotTables { get { return readOnlyMapMarkerLotTables_; } }
        /// <summary>
        /// Returns the stored group for the Id. An unknown Id throws by default; with
        /// errorIfNotFound false it returns a fresh empty list.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.MapMarkerLotTable> FindMapMarkerLotTableById(int key_, bool errorIfNotFound = true) {
            List<Master.MapMarkerLotTable> _value;
            if (MapMarkerLotTableById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("MapMarkerLotTable が見つかりません。 " + "Id = " + key_); }
                return new List<Master.MapMarkerLotTable>();
            }
        }

        private static void loadMapMarkerLotTable() {
            MapMarkerLotTables_ = LoadPbFiles(Master.MapMarkerLotTable.CreateInstance, "MapMarkerLotTable");
            readOnlyMapMarkerLotTables_ = MapMarkerLotTables_.AsReadOnly();
            MapMarkerLotTableById_ = new Dictionary<int, List<Master.MapMarkerLotTable>>();
            for (var i = 0; i < MapMarkerLotTables.Count; i++) {
                var item_ = MapMarkerLotTables[i];
                List<Master.MapMarkerLotTable> v;
                if (!MapMarkerLotTableById_.TryGetValue(item_.Id, out v)) {
                    v = new List<Master.MapMarkerLotTable>();
                    MapMarkerLotTableById_.Add(item_.Id, v);
                }
                v.Add(item_);
            }
        }
        private static void unloadMapMarkerLotTable() {
            MapMarkerLotTables_ = null;
            readOnlyMapMarkerLotTables_ = null;
        }

        /// <summary>
        /// AI thinking patterns are keyed by a unique string Id, loaded from files ending in
        /// _AiThinkingPatternTable.pb.
        /// </summary>
        public static List<Master.AiThinkingPatternTable> AiThinkings_ = new();
        private static Dictionary<string, Master.AiThinkingPatternTable> AiThinkingById_ = new();
        private static ReadOnlyCollection<Master.AiThinkingPatternTable>? readOnlyAiThinkings_ = null;
        public static ReadOnlyCollection<Master.AiThinkingPatternTable> AiThinkings { get { return readOnlyAiThinkings_; } }
        /// <summary>
        /// Returns one pattern table, or null for an unknown Id when errorIfNotFound is false.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.AiThinkingPatternTable FindAiThinkingById(string key_, bool errorIfNotFound = true) {
            Master.AiThinkingPatternTable _value;
            if (AiThinkingById_.TryGetValue(key_, out _value)) {
                return _value;
            } else {
                if (errorIfNotFound) { throw new Exception("AiThinking が見つかりません。 " + "Id = " + key_); }
                return null;
            }
        }

        private static void loadAiThinking() {
            AiThinkings_ = LoadPbFiles(Master.AiThinkingPatternTable.CreateInstance, "AiThinkingPatternTable");
            readOnlyAiThinkings_ = AiThinkings_.AsReadOnly();
            AiThinkingById_ = new Dictionary<string, Master.AiThinkingPatternTable>();
            for (var i = 0; i < AiThinkings.Count; ++i) {
                var item_ = AiThinkings[i];
                if (AiThinkingById_.ContainsKey(item_.Id)) {
                    Logger.Error("Idがかぶっています, Type=AiThinkingPatternTable, ID=" + item_.Id);
                }
                AiThinkingById_.Add(item_.Id, item_);
            }
        }
        private static void unloadAiThinking() {
            AiThinkings_ = null;
            readOnlyAiThinkings_ = null;
        }

        /// <summary>
        /// The list tables load first, then the single-row tables, and loadOther runs last so
        /// afterLoaded sees every table filled. Any throw along the way leaves the tables loaded so
        /// far in place and the rest as they were.
        /// </summary>
        public static void LoadAll() {
            loadDebugMenuInfo();
            loadI18nMessage();
            loadFigure();
            loadFigureKnockbackInfo();
            loadFigureBodyPartsInfo();
            loadAvatar();
            loadActionSkill();
            loadActionStyle();
            loadInputSystemExtension();
            loadEquipment();
            loadMapTemplate();
            loadMapFloorSection();
            loadMapMarkerLotTable();
            loadAiThinking();
            loadKnockback();
            loadPlayer();
            loadWorld();
            // Runs afterLoaded, which calls Master.ActionStyle.AfterLoad once every table above is
            // in place.
            loadOther();
        }

        /// <summary>
        /// Nulls the lists, the read-only views and the single-row objects in the same order as
        /// LoadAll. The file-name map built by LoadPbFiles is kept, so a later LoadAll reuses the
        /// file list found the first time.
        /// </summary>
        public static void UnloadAll() {
            unloadDebugMenuInfo();
            unloadI18nMessage();
            unloadFigure();
            unloadFigureKnockbackInfo();
            unloadFigureBodyPartsInfo();
            unloadAvatar();
            unloadActionSkill();
            unloadActionStyle();
            unloadInputSystemExtension();
            unloadEquipment();
            unloadMapTemplate();
            unloadMapFloorSection();
            unloadMapMarkerLotTable();
            unloadAiThinking();
            unloadKnockback();
            unloadPlayer();
            unloadWorld();
            unloadOther();
        }

        /// <summary>
        /// The only post-load hook; it is reached only through loadOther at the end of LoadAll.
        /// </summary>
        private static void afterLoaded() {
            Master.ActionStyle.AfterLoad();
        }

        /// <summary>
        /// There are two failure points. An unknown Id throws inside FindFigureKnockbackInfoById
        /// with the Id-only message. A known Id with no row of the requested KnockbackStatus throws
        /// the message below. If several rows match, the first in file order is returned.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static Master.FigureKnockbackInfo FindFigureKnockbackInfoByIdAndStatus(
            string key_,
            KnockbackStatus knockbackStatus)
        {
            var list = FindFigureKnockbackInfoById(key_);
            foreach (var item in list)
            {
                if (item.KnockbackStatus == knockbackStatus)
                {
                    return item;
                }
            }

            throw new Exception(
                string.Format("FigureKnockback が見つかりません。 Id = {0} KnockbackStatus = {1}", key_, knockbackStatus));
        }

        /// <summary>
        /// Having no row with a matching ActionType is not an error here; the result is then an
        /// empty list. An unknown Id still throws from FindActionStyleById, because its
        /// errorIfNotFound defaults to true.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public static List<Master.ActionStyle> FindActionStyleByIdAndActionType(string key_, string actionType)
        {
            var list = FindActionStyleById(key_);
            if (list == null) throw new Exception("ActionStyle が見つかりません。 " + "Id = " + key_ + " ActionType = " + actionType);
            // CAUTION List の複製
            var results = new List<Master.ActionStyle>();
            foreach (var item in list)
            {
                if (item.ActionType == actionType)
                {
                    results.Add(item);
                }
            }

            return results;
        }

        /// <summary>
        /// Maps each of the 17 named Quabetro directions to the Master member with the same name.
        /// Any other value, such as an undefined integer cast to the enum, falls out of the switch
        /// and becomes Center.
        /// </summary>
        public static Master.Directions QuabetroDirectionToMasterDirection(QuabetroDirection.Directions direction) 
        {
            switch (direction)
            {
                case QuabetroDirection.Directions.Center: return Master.Directions.Center;
                case QuabetroDirection.Directions.Front: return Master.Directions.Front;
                case QuabetroDirection.Directions.FrontFrontRight: return Master.Directions.FrontFrontRight;
                case QuabetroDirection.Directions.FrontRight: return Master.Directions.FrontRight;
                case QuabetroDirection.Directions.RightFrontRight: return Master.Directions.RightFrontRight;
                case QuabetroDirection.Directions.Right: return Master.Directions.Right;
                case QuabetroDirection.Directions.RightBackRight: return Master.Directions.RightBackRight;
                case QuabetroDirection.Directions.BackRight: return Master.Directions.BackRight;
                case QuabetroDirection.Directions.BackBackRight: return Master.Directions.BackBackRight;
                case QuabetroDirection.Directions.Back: return Master.Directions.Back;
                case QuabetroDirection.Directions.BackBackLeft: return Master.Directions.BackBackLeft;
                case QuabetroDirection.Directions.BackLeft: return Master.Directions.BackLeft;
                case QuabetroDirection.Directions.LeftBackLeft: return Master.Directions.LeftBackLeft;
                case QuabetroDirection.Directions.Left: return Master.Directions.Left;
                case QuabetroDirection.Directions.LeftFrontLeft: return Master.Directions.LeftFrontLeft;
                case QuabetroDirection.Directions.FrontLeft: return Master.Directions.FrontLeft;
                case QuabetroDirection.Directions.FrontFrontLeft: return Master.Directions.FrontFrontLeft;
            }

            return Master.Directions.Center;
        }

        /// <summary>
        /// The inverse of QuabetroDirectionToMasterDirection. Unlisted values fall back to Center in the
        /// same way, so an unmapped value cannot be told apart from a real Center.
        /// </summary>
        public static QuabetroDirection.Directions MasterDirectionToQuabetroDirection(Master.Directions direction)
        {
            switch (direction)
            {
                case Master.Directions.Center: return QuabetroDirection.Directions.Center;
                case Master.Directions.Front: return QuabetroDirection.Directions.Front;
                case Master.Directions.FrontFrontRight: return QuabetroDirection.Directions.FrontFrontRight;
                case Master.Directions.FrontRight: return QuabetroDirection.Directions.FrontRight;
                case Master.Directions.RightFrontRight: return QuabetroDirection.Directions.RightFrontRight;
                case Master.Directions.Right: return QuabetroDirection.Directions.Right;
                case Master.Directions.RightBackRight: return QuabetroDirection.Directions.RightBackRight;
                case Master.Directions.BackRight: return QuabetroDirection.Directions.BackRight;
                case Master.Directions.BackBackRight: return QuabetroDirection.Directions.BackBackRight;
                case Master.Directions.Back: return QuabetroDirection.Directions.Back;
                case Master.Directions.BackBackLeft: return QuabetroDirection.Directions.BackBackLeft;
                case Master.Directions.BackLeft: return QuabetroDirection.Directions.BackLeft;
                case Master.Directions.LeftBackLeft: return QuabetroDirection.Directions.LeftBackLeft;
                case Master.Directions.Left: return QuabetroDirection.Directions.Left;
                case Master.Directions.LeftFrontLeft: return QuabetroDirection.Directions.LeftFrontLeft;
                case Master.Directions.FrontLeft: return QuabetroDirection.Directions.FrontLeft;
                case Master.Directions.FrontFrontLeft: return QuabetroDirection.Directions.FrontFrontLeft;
            }

            return QuabetroDirection.Directions.Center;
        }

        /// <summary>
        /// Yields each InputAction Id once. Select captures the InputSystemExtensions view current
        /// at this call and runs lazily. Before loadInputSystemExtension, or after
        /// unloadInputSystemExtension, that view is null, and Select throws ArgumentNullException.
        /// </summary>
        public static IEnumerable<string> GetAllActionMaps() {
            return InputSystemExtensions.Select(action => action.Id).Distinct();
        }
        
        /// <summary>
        /// Must be set before the first LoadPbFiles call, since it supplies both the file list and
        /// the streams that are read.
        /// </summary>
        public static UnionFileSystem FileSystem = null;
        /// <summary>
        /// Reused for every file, so each read overwrites the previous file's bytes. That is why
        /// each file is parsed right after it is read, before the next file is opened.
        /// </summary>
        private static byte[] buf_ = new byte[1024 * 1024];
        /// <summary>
        /// Maps a type name to every file path that ends in _&lt;type&gt;.pb. It is built once, on
        /// the first LoadPbFiles call, and never rebuilt afterwards.
        /// </summary>
        private static Dictionary<string, string[]>? filenameDict_;
        public static List<T> LoadPbFiles<T>(Func<T> constructor, string type, Func<string, bool> filter = null
        ) where T : Google.ProtocolBuffers.Message
        {
            // Each call shows up in the Unity Profiler as its own sample, named after T.
            Profiler.BeginSample("LoadPbFile." + typeof(T));

            if (filenameDict_ == null) {
                // Captures the last underscore-separated part before .pb: BasicRule_Player.pb
                // gives Player, and a_b_Foo.pb gives Foo. Files with no underscore, or not ending
                // in .pb, yield null and are dropped by the Where below.
                var matcher = new Regex(@"_([^_.]+)\.pb$");
                var typeAndFileNames = FileSystem.GetFiles().Select(f => {
                    var m = matcher.Match(f);
                    return m.Success ? new []{m.Groups[1].Value, f} : null;
                }).Where(v => v != null);
                // Grouping keeps every path for a type, so a type split across several files loads
                // all of them, in the order GetFiles returned them.
                filenameDict_ = typeAndFileNames.GroupBy(v => v[0], v => v[1]).ToDictionary(v => v.Key, v => v.ToArray());
            }
            
            List<T> list = new();
            // A type with no files is not an error here: the list stays empty and nothing is
            // logged. Callers decide what that means, and the single-row loads throw in that case.
            if (filenameDict_.TryGetValue(type, out var filenames)) {
                int cnt;
                foreach (var filename in filenames) {
                    // filter receives the full file path; returning false skips that file.
                    if (filter != null && !filter(filename)) continue;
                    using (var stream = FileSystem.OpenRead(filename)) {
                        // A Read call may return fewer bytes than asked, so reads go on until the
                        // stream ends or buf_ is full. Only the cnt bytes read are passed to the
                        // parser below.
                        int n;
                        cnt = 0;
                        while (cnt < buf_.Length && (n = stream.Read(buf_, cnt, buf_.Length - cnt)) > 0) {
                            cnt += n;
                        }
                    }
                    // Parsed rows are appended, so files of 3 and 2 rows give a list of 5, with
                    // the first file's rows first.
                    list.AddRange(PbFile.ReadPbList(constructor, buf_, 0, cnt).ToList());
                }

                // Logged only when files exist for the type but yield no rows, either because the
                // filter skipped them all or because they held no rows.
                if (list.Count <= 0) {
                    Logger.Error("no items found for " + type);
                }
            }
            Profiler.EndSample();

            return list;
        }

        /// <summary>
        /// Runs after every table has loaded, as the final step of LoadAll.
        /// </summary>
        private static void loadOther() {
            afterLoaded();
        }
        private static void unloadOther() {
        }

        /// <summary>
        /// Looks up the rows for messageId without throwing, and keeps only those whose Tag equals
        /// tag and whose Lang equals GameSetting.Lang. It returns the first of these whose Variant
        /// equals variant. Failing that, it returns the text of a row with an empty Variant, then
        /// null if nullIfNotFound is set, and otherwise messageId itself.
        /// </summary>
        public static string ResolveMessage(string tag, string messageId, string variant,
            bool nullIfNotFound = false, bool noGaijiConvert = false) 
        {
            var messages = FindI18nMessageById(messageId, false);
            string variantless = null;
            if (messages != null) {
                foreach (var item in messages) {
                    if (item.Tag == tag && item.Lang == GameSetting.Lang) {
                        if (item.Variant == variant) {
                            if (noGaijiConvert) {
                                return item.Text;
                            }
                            return item.Text;
                        }

                        // A later empty-variant row overwrites an earlier one. Example: rows
                        // (variant "", text A) and (variant "x", text B). Asked for "y", there is
                        // no exact match, so A is returned. Asked for "x", B is returned as soon
                        // as its row is reached.
                        if (string.IsNullOrEmpty(item.Variant)) {
                            variantless = item.Text;
                        }
                    }
                }
            }

            if (variantless != null)
                return variantless;

            // messageId is the final fallback, so an unresolved message shows its Id rather than
            // an empty string.
            if (nullIfNotFound)
                return null;
            return messageId;
        }
    }
}
