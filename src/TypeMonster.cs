/// <summary>
/// Kinds of monster a cage can catch; catching one saves its name + "open" (e.g. "Yetiopen") as 1,
/// which the bestiary reads to show it as discovered.
/// </summary>
public enum TypeMonster {
	Yeti,
	Bigfoot,
	Chupacabra
}
