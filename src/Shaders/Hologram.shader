Shader "Custom/Hologram" {}
