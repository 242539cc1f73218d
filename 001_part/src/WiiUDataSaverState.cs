public enum WiiUDataSaverState {
}
