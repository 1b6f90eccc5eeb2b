//##########################################################

public class PlanetTimeline {
    public enum LayerType { Dirt, Obsidian, FinalLayerInArea, CoreSample }

    private const int LAYERS_PER_AREA = 10;
    private const int OBSIDIAN_LAYER_IN_AREA = 4;

    private readonly DefPlanet mPlanetDef;

    public PlanetTimeline(DefPlanet planetDef) {
        mPlanetDef = planetDef;
    }

    //##########################################################
    // Areas of 10 layers: the 5th is obsidian and the last the final layer in its area. The planet's last
    // layer, and any id past it, is the core sample.
    public LayerType GetLayerType(int layerId) {
        if (layerId >= mPlanetDef.numLayers - 1) {
            return LayerType.CoreSample;
        }
        if (layerId % LAYERS_PER_AREA == LAYERS_PER_AREA - 1) {
            return LayerType.FinalLayerInArea;
        }
        return layerId % LAYERS_PER_AREA == OBSIDIAN_LAYER_IN_AREA ? LayerType.Obsidian : LayerType.Dirt;
    }
}
