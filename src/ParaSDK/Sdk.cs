// The platform SDK bridge's namespace, which `using ParaSDK;` names; nothing in it is used yet.
namespace ParaSDK { class Sdk { } }
