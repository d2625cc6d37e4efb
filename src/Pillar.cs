/// <summary>
/// pillar_long and pillar_short wear, burn and break as Box does.
/// </summary>
public class Pillar : Box {
}
