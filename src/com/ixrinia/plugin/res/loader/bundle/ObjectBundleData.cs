namespace com.ixrinia.plugin.res.loader.bundle {
    // Value type of BundlePool's object maps; nothing records an object there, so it carries no data.
    public class ObjectBundleData {
    }
}
