/*
 * Holds the single game field: a static Instance from CreateInstance, which must run before Rand
 * or any lookup, and dictionaries of figure and map models keyed by IDs counting up from 1.
 * Figures are found by ID or by owning player, and each create call takes the next ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game {
  internal class Field {
    public const float Gravity = -9.81f;
    public static Field Instance { get; private set; }
    public static void CreateInstance() {
      Instance = new Field();
    }
    public static RandomXS Rand => Instance.rand_;
    /// <summary>
    /// Copies the values into a new list on every call, so the result is a snapshot that later
    /// CreateFigure calls do not change.
    /// </summary>
    public IReadOnlyList<FigureModel> Figures => figureModels_.Values.ToList();
    public FigureModel FindFigure(int figureId) {
      if (figureModels_.TryGetValue(figureId, out var model)) {
        return model;
      } else throw new KeyNotFoundException(string.Format("[Field] Figure ID: {0} は見つかりませんでした。", figureId));
    }

    /// <summary>
    /// Returns the first live figure of that player in dictionary enumeration order. Dead figures
    /// are skipped, and finding none throws.
    /// </summary>
    public FigureModel FindFigureByPlayerId(int playerId) {
      foreach (var figureModel in figureModels_) {
        if (figureModel.Value.IsAlive && figureModel.Value.PlayerId == playerId) {
          return figureModel.Value;
        }
      }
      throw new KeyNotFoundException(string.Format("[Field] Player ID: {0} は見つかりませんでした。", playerId));
    }
    public FigureModel CreateFigure(int figureTemplateId, int partyId, int playerId = 0) {
      var figureId = incrementFigureId_++;
      var template = G.FindFigureById(figureTemplateId, true);
      var model = new FigureModel();
      model.Init(figureId, figureTemplateId, partyId, playerId);
      figureModels_.Add(figureId, model);
      return model;
    }

    public MapModel CreateMap(int mapId) {
      var id = incrementMapId_++;
      var model = new MapModel();
      model.Init(id, mapId);
      mapModels_.Add(id, model);
      return model;
    }

    private RandomXS rand_ = new RandomXS(984352327, 0);
    private int incrementFigureId_ = 1;
    private int incrementMapId_ = 1;
    private Dictionary<int, FigureModel> figureModels_ = new Dictionary<int, FigureModel>();
    private Dictionary<int, MapModel> mapModels_ = new Dictionary<int, MapModel>();
  }
}
