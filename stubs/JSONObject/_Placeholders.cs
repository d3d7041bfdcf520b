// Placeholder declaration of JSONObject, to be replaced by its stand-in.
public class JSONObject {}
