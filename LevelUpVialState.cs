// A vial takes one drink: Consume moves it from Idle to Consumed.
public enum LevelUpVialState { Idle, Consumed }
