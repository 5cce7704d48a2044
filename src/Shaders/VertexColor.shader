Shader "Custom/VertexColor" {}
