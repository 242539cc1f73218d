// None marks an ordinary room; the others get their own layout or lines.
public enum LevelCreatorRoomPrefab { None, AttackOfTheZaeries, CTF, Encampment, HydraLair, JazzaLair, ScreenShotSaturday, TimeFlux, Vials }
